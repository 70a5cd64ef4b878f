/*
 * Two ways to resolve a frame end that intersects an opening: delete the frame end elements or the
 * opening elements.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding
{
    public enum OpeningFrameEndIntersectsResolveType
    {
        [Localized("buttonDeletexx", "Delete Frame End Elements")]
        DeleteFrameEnd,
        [Localized("buttonDeletexx", "Delete Opening Elements")]
        DeleteOpeningElements
    }
}
