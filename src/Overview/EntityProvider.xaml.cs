/*
 * Lists Helper.Header.EntityProvider in a grid and opens the selected row in a modal
 * Screen.EntityProvider window.
 */
using System.Windows;

namespace EntityDocumentation.Overview
{
	public partial class EntityProvider : Window
	{
		public EntityProvider()
		{
			InitializeComponent();
			grid.ItemsSource = Helper.Header.EntityProvider;
		}

		private void ClickOpenEntityProvider(object sender, RoutedEventArgs e)
		{
			// Returns early when the grid has no source or no row is selected.
			if (grid.ItemsSource == null) { return; }
			Data.EntityProvider entityProvider = (EntityDocumentation.Data.EntityProvider)grid.SelectedValue;
			if (entityProvider == null) { return; }
			var edit = new Screen.EntityProvider(entityProvider);
			edit.ShowDialog();
		}
	}
}
