/*
 * The layer metadata of a sheathing or paneling part whose split around openings is being modified:
 * the configuration window is opened for the openings of that layer only.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class ModifyOpeningPartLayerMetadata : PartLayerMetadata
    {
        public ModifyOpeningPartLayerMetadata(bool isExterior, bool isFirstLayer, WallJoinInfo startJoinInfo, WallJoinInfo endJoinInfo, FramingHost frameHost)
            : base(isExterior, isFirstLayer, startJoinInfo, endJoinInfo, frameHost)
        {
        }
    }
}
