/*
 * Code-behind for the FrameOverrideGroup user control; the constructor only loads its XAML through
 * InitializeComponent and adds no other logic.
 */
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Логика взаимодействия для FrameOverrideGroup.xaml
    /// </summary>
    public partial class FrameOverrideGroup : UserControl
    {
        public FrameOverrideGroup()
        {
            InitializeComponent();
        }
    }
}
