/*
 * Code-behind for a WPF user control. The constructor calls the Wpf preloader and then
 * InitializeComponent, which builds the control from its XAML markup.
 */
using System.Windows.Controls;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    /// <summary>
    /// Interaction logic for ConfigurationGroupCombobox.xaml
    /// </summary>
    public partial class ConfigurationGroupCombobox : UserControl
    {
        
        public ConfigurationGroupCombobox()
        {
            // Runs before InitializeComponent, so it has finished before any XAML is loaded.
            Wpf.Preload.Preloader.Load();
            InitializeComponent();
        }
    }
}
