/*
 * Tessellates the curves into points in list order and returns their planar polygon area, so curve
 * order defines the outline; exceptions propagate.
 */
using System.Collections.Generic;
using LanmeNo.Geometry.AreaCalculator;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class PolygonAreaCalculator : ICalculator
    {
        private readonly List<Curve> _polygonCurves;

        public PolygonAreaCalculator(List<Curve> polygonCurves)
        {
            _polygonCurves = polygonCurves;
        }

        public double Calculate()
        {
            try
            {
                return PolygonIn3DPlaneAreaCalculator.GetPolygonArea(CurveUtils.TessellatePointsOfCurves(_polygonCurves));
            }
            catch
            {
                throw;
            }
        }
    }
}
