/*
 * Controller for named configurations: tracks the active and default names and refreshes controls
 * for a configuration type and optional structural material.
 */
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public interface IMultiConfigController
    {
        string ActiveConfigName { get; set; }
        string DefaultConfig { get; set; }
        void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = default(StructuralMaterialType));
        void SetConfigurationControls();
    }
}
