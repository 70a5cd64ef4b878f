/*
 * Code-behind for the area method dialog: WPF resources are preloaded before InitializeComponent,
 * and OK sets DialogResult true and closes.
 */
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area.View
{
    /// <summary>
    /// Interaction logic for SelectAreaCalculationMethod.xaml
    /// </summary>
    public partial class SelectAreaCalculationMethod
    {
        public SelectAreaCalculationMethod()
        {
            Wpf.Preload.Preloader.Load();
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
