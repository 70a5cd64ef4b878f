/*
 * Contract for a view that refreshes its controls per structural material type and handles a save
 * click through a WPF handler.
 */
using System.Windows;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public interface ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        void RefreshControls(StructuralMaterialType mt);
        void btSave_Click(object sender, RoutedEventArgs e);
    }
}
