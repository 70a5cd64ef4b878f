/*
 * The opening configuration manager of the window that modifies one opening: the same
 * configuration handling, but the framing window's Save leaves it out (the opening's own settings
 * are written by the modify command). Written from MainWindow, which tells it apart by type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify
{
    public class FrameInfoOpeningConfigManagerModifyOpening : FrameInfoOpeningConfigManager
    {
        public FrameInfoOpeningConfigManagerModifyOpening(FrameConfigurationData confData, FrameConfigurationInfo config,
            IBindCondigurationToFramingWindow bindConfiguration, Document doc, string activateConfguration,
            StructuralMaterialType mt, BeamTypesCahce globalBeams)
            : base(confData, config, bindConfiguration, doc, activateConfguration, mt, globalBeams)
        {
        }
    }
}
