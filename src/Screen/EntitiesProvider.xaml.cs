/*
 * Shows one entities provider in a window by making it the grid's data context.
 */
using System.Windows;
using System.Windows.Controls;

using EntityDocumentation.Data;

namespace EntityDocumentation.Screen
{
	public partial class EntitiesProvider : Window
	{
		public EntitiesProvider( Data.EntitiesProvider data )
		{
			this.InitializeComponent();

			this.grid.DataContext = data;
		}
	}
}
