/*
 * Lists Helper.Header.EntitiesProvider in a grid and opens the selected row in a modal
 * Screen.EntitiesProvider window.
 */
using System.Windows;

namespace EntityDocumentation.Overview
{
	public partial class EntitiesProvider : Window
	{
		public EntitiesProvider()
		{
			InitializeComponent();
			grid.ItemsSource = Helper.Header.EntitiesProvider;
		}

		private void ClickOpenEntitiesProvider(object sender, RoutedEventArgs e)
		{
			// Nothing opens when the grid has no source or no row is selected.
			if (grid.ItemsSource == null) { return; }
			Data.EntitiesProvider entitiesProvider = (EntityDocumentation.Data.EntitiesProvider)grid.SelectedValue;
			if (entitiesProvider == null) { return; }
			var edit = new Screen.EntitiesProvider(entitiesProvider);
			edit.ShowDialog();
		}
	}
}
