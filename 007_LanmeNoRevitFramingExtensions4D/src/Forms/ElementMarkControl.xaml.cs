/*
 * WPF user control whose grid, when built from a MarkConfig, lists that config's
 * StudsMarkParameters.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Логика взаимодействия для ElementMarkControl.xaml
    /// </summary>
    public partial class ElementMarkControl : UserControl
    {        
        public ElementMarkControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent creates dataGrid1 before
        /// ItemsSource is assigned.
        /// </summary>
        public ElementMarkControl(MarkConfig markConf) : this () 
        {
            dataGrid1.ItemsSource = markConf.StudsMarkParameters;
        }
    }
}
