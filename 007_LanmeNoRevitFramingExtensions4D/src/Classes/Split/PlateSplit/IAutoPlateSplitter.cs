/*
 * Works out the automatic splits of a frame's plates (AutoPlateSplitter) or noggings
 * (AutoNoggingSplitter).
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public interface IAutoPlateSplitter
    {
        List<SegmentSplitInfo> CalculateAutoSplitsOfPlates();
    }
}
