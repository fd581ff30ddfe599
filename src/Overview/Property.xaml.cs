using System.Windows;
using System.Windows.Controls;

using EntityDocumentation.Data;

namespace EntityDocumentation.Overview
{
	public partial class Property : Window
	{
		public Property( PropertyList propertyList )
		{
			this.InitializeComponent();

			this.grid.ItemsSource = propertyList;
		}

		/// <summary>
		/// Opens a modal detail window for the selected grid row; does nothing when the grid has no
		/// items source or no row is selected.
		/// </summary>
		private void ClickOpenProperty( object sender, RoutedEventArgs e )
		{
			if (this.grid.ItemsSource == null)
				return;

			var property = (Data.Property)this.grid.SelectedValue;
			if (property == null)
				return;

			// ShowDialog blocks until the detail window closes.
			new Screen.Property(property).ShowDialog();
		}
	}
}
