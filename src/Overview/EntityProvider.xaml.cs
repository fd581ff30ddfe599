using System.Windows;

namespace EntityDocumentation.Overview
{
	public partial class EntityProvider : Window
	{
		/// <summary>
		/// Lists every entity provider from the shared header data.
		/// </summary>
		public EntityProvider()
		{
			InitializeComponent();
			grid.ItemsSource = Helper.Header.EntityProvider;
		}

		private void ClickOpenEntityProvider(object sender, RoutedEventArgs e)
		{
			if (grid.ItemsSource == null) { return; }
			// The selection is cast and passed on without a null check.
			Data.EntityProvider action = (EntityDocumentation.Data.EntityProvider)grid.SelectedValue;
			var edit = new Screen.EntityProvider(action);
			edit.ShowDialog();
		}
	}
}
