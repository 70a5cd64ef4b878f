/*
 * Code-behind for the TypeAndPreconditions user control; the constructor only loads its XAML
 * through InitializeComponent and adds no other logic.
 */
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Логика взаимодействия для TypeAndPreconditions.xaml
    /// </summary>
    public partial class TypeAndPreconditions : UserControl
    {
        public TypeAndPreconditions()
        {
            InitializeComponent();
        }
    }
}
