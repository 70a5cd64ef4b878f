/*
 * Reference from which the first stud's spacing is measured: the layer edge, the host edge,
 * captioned Wall Edge, or the first stud's center.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum FirstStudSpacingType
    {
        [Localized("globalCaptionFromLayerEdge", "From Layer Edge")]
        FromLayerEdge,

        [Localized("globalCaptionFromFrameHostEdge", "From Wall Edge")]
        FromFrameHostEdge,

        [Localized("globalCaptionFromFirstStudCenter", "From First Stud Center")]
        FromFirstElementCenter
    }
}
