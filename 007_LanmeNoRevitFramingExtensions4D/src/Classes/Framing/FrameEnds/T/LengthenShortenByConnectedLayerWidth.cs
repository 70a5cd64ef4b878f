/*
 * Whether a frame end at a T join is lengthened or shortened by the width of the connected layer.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public enum LengthenShortenByConnectedLayerWidth
    {
        Lengthen,
        Shorten
    }
}
