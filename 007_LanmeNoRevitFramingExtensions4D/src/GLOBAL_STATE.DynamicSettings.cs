/*
 * The part of GLOBAL_STATE that names the frame model's tool settings (built with them).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>Settings the running tool puts over the framing tool settings (none unless a tool sets them).</summary>
        public static IFramingAssembliesDynamicSettings FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS;
    }
}
