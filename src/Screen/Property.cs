/*
 * Shows one Property in a window by making it the grid's data context, so the grid bindings act on
 * that instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace EntityDocumentation.Screen
{
    /// <summary>
    /// Interaction logic for Property.xaml
    /// </summary>
    public partial class Property : Window
    {
        public Property(EntityDocumentation.Data.Property property)
        {
            InitializeComponent();
            grid.DataContext = property;
        }
    }
}
