/*
 * Shows the entities of one solution area in a grid and opens modal windows for the selected
 * entity or its property list. The combo box lists Helper.Header.SolutionArea, and each change of
 * its selection refills the grid through SelectSolutionArea.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using EntityDocumentation.Data;
using EntityDocumentation.Screen;

namespace EntityDocumentation.Overview
{
	public partial class Entity : Window
	{
		public Entity()
		{
			InitializeComponent();
			solutionCombo.ItemsSource = Helper.Header.SolutionArea;
			SelectSolutionArea();
		}

		private void ClickOpenEntity(object sender, RoutedEventArgs e)
		{
			// A null source means no solution area is shown, so there is nothing to open.
			if (grid.ItemsSource == null) { return; }
			var entity = (EntityDocumentation.Data.Entity)grid.SelectedValue;
			if (entity == null) { return; }
			var edit = new Screen.Entity(entity);
			edit.ShowDialog();
		}
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{

		}

		private void SolutionComboSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SelectSolutionArea();
		}
		private void SelectSolutionArea()
		{
			// Resetting first keeps the grid empty when no area matches.
			grid.ItemsSource = null;
			if (solutionCombo.SelectedValue != null)
			{
				string solution = (string)solutionCombo.SelectedValue;
				// When several areas match, the last one's EntityList is what stays bound.
				foreach (var item in Helper.Header.SolutionArea.Where(l => l.ServiceLocator == solution))
				{
					grid.ItemsSource = item.EntityList;
				}
			}
		}

		private void ClickBrowseProperties(object sender, RoutedEventArgs e)
		{
			// Returns early when no row is selected.
			if (grid.ItemsSource == null) { return; }
			var entity = (EntityDocumentation.Data.Entity)grid.SelectedValue;
			if (entity == null) { return; }
			var edit = new Property(entity.PropertyList);
			edit.ShowDialog();
		}
	}
}
