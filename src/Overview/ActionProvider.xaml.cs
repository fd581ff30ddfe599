/*
 * Lists Helper.Header.ActionProvider in a grid and opens the selected row in a modal
 * Screen.EntityProvider window.
 */
using System.Windows;

namespace EntityDocumentation.Overview
{
	public partial class ActionProvider : Window
	{
		public ActionProvider()
		{
			InitializeComponent();
			grid.ItemsSource = Helper.Header.ActionProvider;
		}
		private void ClickOpenActionProvider(object sender, RoutedEventArgs e)
		{
			// Returns early when the grid has no source or no row is selected.
			if (grid.ItemsSource == null) { return; }
			Data.ActionProvider actionProvider = (EntityDocumentation.Data.ActionProvider)grid.SelectedValue;
			if (actionProvider == null) { return; }
			var edit = new Screen.EntityProvider(actionProvider);
			edit.ShowDialog();
		}
	}
}
