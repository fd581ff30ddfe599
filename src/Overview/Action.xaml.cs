/*
 * Shows the actions of one solution area in a grid and opens modal windows for the selected action
 * or its input or output property list. The combo box lists Helper.Header.SolutionArea, and each
 * change of its selection rebuilds the grid through SelectSolutionArea.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using EntityDocumentation.Data;
using EntityDocumentation.Screen;

namespace EntityDocumentation.Overview
{
	public partial class Action : Window
	{
		public Action()
		{
			InitializeComponent();
			solutionCombo.ItemsSource = Helper.Header.SolutionArea;
			SelectSolutionArea();
		}
		private void SelectSolutionArea()
		{
			// Clearing first leaves the grid empty when nothing is chosen or no solution area
			// matches the chosen value.
			grid.ItemsSource = null;
			if (solutionCombo.SelectedValue != null)
			{
				string solution = (string)solutionCombo.SelectedValue;
				// If several areas share a ServiceLocator, each assignment replaces the previous
				// one, so the last match's ActionList is shown.
				foreach (var item in Helper.Header.SolutionArea.Where(l => l.ServiceLocator == solution))
				{
					grid.ItemsSource = item.ActionList;
				}
			}
		}
		private void ClickOpenAction(object sender, RoutedEventArgs e)
		{
			// A null source means no solution area is shown and a null SelectedValue means no row
			// is chosen; either way nothing opens.
			if (grid.ItemsSource == null) { return; }
			var action = (EntityDocumentation.Data.Action)grid.SelectedValue;
			if (action == null) { return; }
			var edit = new Screen.Action(action);
			// ShowDialog blocks this window until the editor closes.
			edit.ShowDialog();
		}
		private void ClickOpenInputProperties(object sender, RoutedEventArgs e)
		{
			if (grid.ItemsSource == null) { return; }
			var action = (EntityDocumentation.Data.Action)grid.SelectedValue;
			if (action == null) { return; }
			var edit = new Property(action.InputPropertyList);
			edit.ShowDialog();

		}
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{

		}
		private void SolutionComboSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SelectSolutionArea();
		}

		private void ClickOpenOutputProperties(object sender, RoutedEventArgs e)
		{
			if (grid.ItemsSource == null) { return; }
			var action = (EntityDocumentation.Data.Action)grid.SelectedValue;
			if (action == null) { return; }
			var edit = new Property(action.OutputPropertyList);
			edit.ShowDialog();
		}
	}
}
