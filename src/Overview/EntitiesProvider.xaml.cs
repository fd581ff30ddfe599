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

		/// <summary>
		/// Both the Open and Details buttons are wired to this handler, so they behave the same.
		/// </summary>
		private void ClickOpenEntitiesProvider(object sender, RoutedEventArgs e)
		{
			if (grid.ItemsSource == null) { return; }
			// A null selection is passed on unchecked.
			Data.EntitiesProvider entitiesProvider = (EntityDocumentation.Data.EntitiesProvider)grid.SelectedValue;
			var edit = new Screen.EntitiesProvider(entitiesProvider);
			edit.ShowDialog();
		}
	}
}
