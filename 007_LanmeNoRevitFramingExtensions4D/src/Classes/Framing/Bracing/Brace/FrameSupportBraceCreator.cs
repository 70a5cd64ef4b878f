/*
 * A frame support brace runs from a post (the vertical beam) to the beam it carries (the horizontal
 * beam), in the plane the two stand in, which need not be the frame's plane. That plane goes through
 * the post and along the beam; the frame's directions are replaced by the plane's: left to right
 * along the beam, away from the post towards the beam's middle, bottom to top up the post, and the
 * normal square to both. Written from its caller (BraceUpdater).
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public static class FrameSupportBraceCreator
    {
        /// <summary>The plane of the post and the beam (null where they run parallel); frameVectors get its directions.</summary>
        public static Plane GetSupportPlaneAndFakeLeftDirection(Curve horizontalCurve, Curve verticalCurve, ref FrameVectors frameVectors)
        {
            if (horizontalCurve == null || verticalCurve == null)
                return null;
            var alongBeam = horizontalCurve.GetVectorOfCurve().Normalize();
            var upPost = verticalCurve.GetVectorOfCurve().Normalize();
            var normal = alongBeam.CrossProduct(upPost);
            if (normal.IsZeroLength())
                return null;

            var postPoint = verticalCurve.GetEndPoint(0);
            var beamMiddle = horizontalCurve.Evaluate(0.5, true);
            if ((beamMiddle - postPoint).DotProduct(alongBeam) < 0)
                alongBeam = alongBeam.Negate();
            if (upPost.Z < 0)
                upPost = upPost.Negate();

            frameVectors ??= new FrameVectors();
            frameVectors.LeftToRight = alongBeam;
            frameVectors.BottomToTop = upPost;
            frameVectors.Normal = alongBeam.CrossProduct(upPost).Normalize();
            return Plane.CreateByNormalAndOrigin(frameVectors.Normal, postPoint);
        }
    }
}
