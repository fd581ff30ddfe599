/*
 * Shows one action in a window, set as the grid's data context.
 */
using System.Windows;
using System.Windows.Controls;

namespace EntityDocumentation.Screen
{
	public partial class Action : Window
	{
		public Action( Data.Action data )
		{
			this.InitializeComponent();

			this.grid.DataContext = data;
		}
	}
}
