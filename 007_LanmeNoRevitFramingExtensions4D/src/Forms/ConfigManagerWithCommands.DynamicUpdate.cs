/*
 * The smart assemblies' dynamic update settings the window saves with the configuration.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class ConfigManagerWithCommands
    {
        public SmartAssembliesDynamicUpdateSettings DynamicUpateSettings { get; } = SmartAssembliesDynamicUpdateSettings.Get();
    }
}
