/*
 * Code-behind for the FrameOverrideSettings user control; the constructor only loads its XAML
 * through InitializeComponent and adds no other logic.
 */
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Логика взаимодействия для FrameOverrideSettings.xaml
    /// </summary>
    public partial class FrameOverrideSettings : UserControl
    {
        public FrameOverrideSettings()
        {
            InitializeComponent();
        }
    }
}
