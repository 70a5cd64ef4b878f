/*
 * A gap a frame leaves in its plates where a layer of another wall passes through it at a T join:
 * the middle point of the gap and its width (the passing layer's width). Written from
 * LayerJoinUtilities and FramingUpdater.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public class LayerGap
    {
        public XYZ MidPoint { get; set; }

        public double Width { get; set; }
    }
}
