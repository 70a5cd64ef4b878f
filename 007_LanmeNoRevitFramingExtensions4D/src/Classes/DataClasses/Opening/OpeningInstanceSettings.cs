/*
 * Settings an opening keeps for itself rather than from its configuration: how its framing and
 * a frame end that meet are resolved (delete the frame end's elements or the opening's).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningInstanceSettings
    {
        public OpeningFrameEndIntersectsResolveType FrameEndIntersectionResolveType { get; set; }
    }
}
