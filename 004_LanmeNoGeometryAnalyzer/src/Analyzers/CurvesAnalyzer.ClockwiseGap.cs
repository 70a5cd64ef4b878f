/*
 * The clockwise ordering with the choice of the gap-tolerant join made by a flag, as the
 * siding trimmer and the sheathing hole collector call it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public static partial class CurvesAnalyzer
    {
        /// <summary>
        /// MakeCurvesGoClockwiseByLowestLeftPoint when includingGap is false, else
        /// MakeCurvesGoClockwiseByLowestLeftPointIncludingGap.
        /// </summary>
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPoint(Document doc, List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, double tolerance, bool includingGap)
        {
            return includingGap
                ? MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(doc, curves, leftToRight, bottomToTop, tolerance)
                : MakeCurvesGoClockwiseByLowestLeftPoint(doc, curves, leftToRight, bottomToTop, tolerance);
        }
    }
}
