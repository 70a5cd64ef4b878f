/*
 * Applies an automatic split's lengthening to the split piece: its location line is lengthened at the
 * end(s) LengthenEnds names. Written from its caller, FullTopBottomProfileUpdaterBase, which calls it
 * on a piece whose line was just set from its segment.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public partial class AutoSplitPlateData
    {
        public void SetToElement(Element beam)
        {
            if (LengthenEnds == LengthenEndType.None || !(beam?.Location is LocationCurve locationCurve) || !(locationCurve.Curve is Line line))
            {
                return;
            }

            var lengthenStart = LengthenEnds == LengthenEndType.Start ? LengthenStart : 0;
            var lengthenEnd = LengthenEnds == LengthenEndType.End ? LengthenEnd : 0;
            locationCurve.Curve = line.LengthenLine(lengthenStart, lengthenEnd);
        }
    }
}
