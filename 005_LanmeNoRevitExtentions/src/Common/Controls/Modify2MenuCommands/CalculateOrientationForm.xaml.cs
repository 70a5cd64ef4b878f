/*
 * WPF dialog whose constructor runs Preloader.Load before InitializeComponent, and whose button2
 * closes the window with DialogResult set to true.
 */
using System.Windows;
using System.Windows.Controls;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Wpf.Preload;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Interaction logic for CalculateOrientationForm.xaml
    /// </summary>
    public partial class CalculateOrientationForm : Window
    {
        public CalculateOrientationForm()
        {
            Preloader.Load();
            InitializeComponent();
        }
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }
    }
}
