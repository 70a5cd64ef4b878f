/*
 * Orders curves along a given direction. A chain that is already connected end to end keeps its
 * order and is reversed only if it runs against the direction, and any other list is sorted with
 * the direction comparer. In both cases the input list is changed in place and returned.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public static class SortCurvesByVectorEnsureConectability
    {
        public static List<Curve> Sort(List<Curve> curves, XYZ sortDir)
        {
            if (IsCurvesContinualyConnected(curves))
            {
                // The step from the first curve's midpoint to the second curve's midpoint must
                // point along sortDir, otherwise the whole chain is reversed. A single curve is
                // left as it is.
                if (curves.Count > 1 && !VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(curves[0].GetMiddlePointOfCurve(), curves[1].GetMiddlePointOfCurve()), sortDir, 0d))
                {
                    curves.Reverse();
                }
            }
            else
            {
                var comparer = new CurveByDirectionComparer(sortDir, false);
                curves.Sort(comparer);
            }

            return curves;
        }

        private static bool IsCurvesContinualyConnected(List<Curve> curves)
        {
            for (int i = 0; i < curves.Count - 1; i++)
            {
                if (!curves[i].AreConnected(curves[i + 1], 0.0001))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
