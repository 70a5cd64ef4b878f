/*
 * Whether a plate split at a frame end is shortened or lengthened by the layer of the host joined there, or left
 * as it is. Written from its callers.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    public enum Shorthen1OrLengthen2
    {
        None,
        Shorthen,
        Lengthen
    }
}
