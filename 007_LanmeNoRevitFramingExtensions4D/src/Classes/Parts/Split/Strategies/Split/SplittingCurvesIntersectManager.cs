/*
 * Cuts division curves where they cross the outlines of the merged part profiles, all taken in one
 * plane, so each piece lies within one outline; every piece keeps its division curve's tag.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Split
{
    public class SplittingCurvesIntersectManager
    {
        private const double ShortCurveTolerance = 0.0001;
        private readonly Plane _plane;
        private readonly List<Curve> _profileCurves;

        public SplittingCurvesIntersectManager(List<ProfileCurveModel> profiles, Plane plane)
        {
            _plane = plane;
            _profileCurves = ToPlane(profiles.Where(x => x != null).SelectMany(x => x.AllCurves).ToList());
        }

        public List<SplittingCurve> IntersectDivisionCurves(SplittingCurve division)
        {
            var curve = ToPlane(new List<Curve> { division.SplitCurve }).FirstOrDefault();
            if (curve == null)
            {
                return new List<SplittingCurve>();
            }

            var pieces = CurveArrayUtils.DivideCurveByIntersections(curve, _profileCurves, ShortCurveTolerance) ?? new List<Curve> { curve };
            return pieces.Select(piece =>
            {
                var result = division.CloneSplittingCurve();
                result.SplitCurve = piece;
                return result;
            }).ToList();
        }

        private List<Curve> ToPlane(List<Curve> curves)
        {
            return _plane == null ? curves : ProjectionUtils.CurvesProjectionOnPlane(_plane, curves);
        }
    }
}
