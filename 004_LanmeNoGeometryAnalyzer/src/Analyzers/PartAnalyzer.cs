/*
 * Turns a Revit Part into profile data taken from its front face. Each method looks up that face
 * through PartUtilities using the frame's Normal. The methods return a ProfileCurveModel, an outer
 * loop as a CurveArray or list, or the outer loop together with the inner loops. Each call looks
 * up the front face again.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public static class PartAnalyzer
    {
        public static ProfileCurveModel GetPartProfileCurveModel(Part part, FrameVectorBase fv)
        {
            return ProfileCurveUtils.GetFaceProfileModel(
                 LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetPartFrontFace(fv.Normal, part),
                 fv.LeftToRight,
                 fv.BottomToTop,
                 true);
        }
        /// <summary>
        /// Gives the same outer loop as GetPartOuterEdgeLoopCurveArray, converted to a List.
        /// </summary>
        public static List<Curve> GetPartProfile(Part part, FrameVectorBase fv) => CurveArrayUtils.ToList(GetPartOuterEdgeLoopCurveArray(part, fv));
        /// <summary>
        /// Finds the front face once and uses it for both the outer loop and the inner loops.
        /// </summary>
        public static List<Curve> GetPartProfile(Part part, FrameVectorBase fv, out List<List<Curve>> innerLoops)
        {
            PlanarFace partFrontFace = LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetPartFrontFace(fv.Normal, part);
            CurveArray outerLoop = BaseProfileManager.CalculateProfileFromFace(partFrontFace);
            innerLoops = BaseProfileManager.CalculateInnerLoopsFromFace(partFrontFace);
            return CurveArrayUtils.ToList(outerLoop);
        }
        public static CurveArray GetPartOuterEdgeLoopCurveArray(Part part, FrameVectorBase fv)
        {
            return BaseProfileManager.CalculateProfileFromFace(LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetPartFrontFace(fv.Normal, part));
        }
    }
}
