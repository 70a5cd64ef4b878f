/*
 * Settings a running tool puts over the framing tool settings when they are applied (for example
 * the smart assemblies tool, which overrides the assembly switches): set in
 * GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS, called by ToolSettings after its own values
 * are applied.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public interface IFramingAssembliesDynamicSettings
    {
        void ApplyDynamicSettings(ToolSettings settings, Document doc);
    }
}
