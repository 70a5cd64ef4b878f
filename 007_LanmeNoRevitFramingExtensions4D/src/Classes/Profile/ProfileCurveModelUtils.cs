/*
 * Hands a layer profile and its left direction to WallsProfileManager, which splits its outline
 * into top, bottom and side curves, and measures a frame along its own axes from the points of its
 * curves.
 */
using LanmeNo.ElementUtils.GeometryUtils;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileCurveModelUtils
    {
        public static ProfileCurveModel GetProfileCurveModel(FramingHost frameHost, HostObjectProfileInLayer hostObjectProfileInLayer, XYZ frameLeftDirection)
        {
            ProfileCurveModel curveModel = WallsProfileManager.GetProfileCurveModel(hostObjectProfileInLayer, frameLeftDirection);

            return curveModel;
        }

        public static void GetProfileLengthAndWidth(List<Curve> frameCurves, FrameVectors frameVectors, out double length, out double width, bool isFrontFaceNegate = false)
        {
            width = 0;
            length = 0;

            // Extreme points come from the curves' points along LeftToRight and BottomToTop. Width
            // is the distance along BottomToTop between the bottom and top extremes, and length is
            // the distance along LeftToRight between the left and right extremes.
            MostDistantPointsInView frameBoundPoints = ElementGeometryBoundaryUtils.GetMostDistantPoints(LineUtils.GetPointsOfCurves(frameCurves), frameVectors.LeftToRight, frameVectors.BottomToTop);

            width = frameBoundPoints.Bottom.GetDistance(frameBoundPoints.Top, frameVectors.BottomToTop);
            length = frameBoundPoints.Left.GetDistance(frameBoundPoints.Right, frameVectors.LeftToRight);
        }
    }
}
