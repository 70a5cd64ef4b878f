/*
 * Controller of the window that modifies one existing frame: there is no list of named
 * configurations, only the frame's own settings. A refresh for another configuration type or
 * material binds the frame's settings to the window again; the configuration name is the one the
 * frame was made with.
 */
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class ModificationConfigController : IMultiConfigController
    {
        private readonly IBindCondigurationToFramingWindow _window;
        private readonly TotalFrame _frame;

        public ModificationConfigController(IBindCondigurationToFramingWindow window, TotalFrame frame)
        {
            _window = window;
            _frame = frame;
            ActiveConfigName = frame?.CommonWallFrameInfo?.InitialConfigurationName;
            DefaultConfig = ActiveConfigName;
        }

        public string ActiveConfigName { get; set; }

        public string DefaultConfig { get; set; }

        public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = default(StructuralMaterialType))
        {
            if (_frame?.DefaultFrameInfo is IXmlConfigurationBase configuration)
            {
                _window.BindCurrentConfig(configuration, mt, ct);
            }
        }

        /// <summary>
        /// The modify window has no configuration buttons to enable.
        /// </summary>
        public void SetConfigurationControls()
        {
        }
    }
}
