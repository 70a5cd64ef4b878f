/*
 * A split made by a gap in the layer where a T join's host passes through (the split settings are the T join's).
 * Written from its callers.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class TJoinGapSplitInfo : StudsSplitsPlateInfo
    {
    }
}
