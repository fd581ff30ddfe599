/*
 * Shows one entity in a window, set as the entity grid's data context.
 */
using System.Windows;
using System.Windows.Controls;

using EntityDocumentation.Data;

namespace EntityDocumentation.Screen
{
	public partial class Entity : Window
	{
		public Entity( Data.Entity data )
		{
			this.InitializeComponent();

			this.gridEntity.DataContext = data;
		}
	}
}
