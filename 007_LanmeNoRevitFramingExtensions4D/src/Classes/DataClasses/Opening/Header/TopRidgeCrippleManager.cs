/*
 * The cripple ridges of an opening's header frame (or sill frame): the vertical segments of the
 * cripples that stand on its ridges.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class TopRidgeCrippleManager
    {
        public List<VerticalFrameSegment> CrippleRidges { get; set; } = new List<VerticalFrameSegment>();
    }
}
