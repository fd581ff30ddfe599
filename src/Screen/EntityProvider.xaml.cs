/*
 * Shows an entity provider or action provider in one window as the grid's data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using EntityDocumentation.Data;

using MessageBox = Exact.Utilities.MessageBox;

namespace EntityDocumentation.Screen
{
	public partial class EntityProvider : Window
	{
		public EntityProvider( Data.EntityProvider data )
		{
			this.InitializeComponent();

			this.grid.DataContext = data;
		}

		public EntityProvider( ActionProvider data )
		{
			this.InitializeComponent();

			this.grid.DataContext = data;

			// Only this constructor retitles the window for action providers.
			this.Title = "Action provider";
		}
	}
}
