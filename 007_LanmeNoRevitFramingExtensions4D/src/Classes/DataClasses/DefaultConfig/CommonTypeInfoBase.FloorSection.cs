/*
 * CommonTypeInfoBase, the section turn of members lying in a sloped floor or roof frame: the member's
 * section is turned about its axis from upright to the frame's plane, so that its faces lie with the
 * frame. For a horizontal member this is the host's slope (as BeamCreator.FixSlopedFloorHorizontals
 * SectionRotationParameter sets it); for a diagonal it is the part of the slope across its axis.
 * Written from its caller (BraceGroupUpdater, brace group horizontals and diagonals on floors and roofs).
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class CommonTypeInfoBase
    {
        public static void RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(FamilyInstance beam, double frameHostSlope, FrameVectors frameVectors, TotalFrame.CreateBeamSettings settings)
        {
            RotateBeamSectionToFramePlane(beam, frameHostSlope, frameVectors, settings);
        }

        public static void RotateBeamByCustomSectionRotationAngleHorizontalElementFloorBrace(FamilyInstance beam, double frameHostSlope, FrameVectors frameVectors, TotalFrame.CreateBeamSettings settings)
        {
            RotateBeamSectionToFramePlane(beam, frameHostSlope, frameVectors, settings);
        }

        /// <summary>
        /// The angle about the member's axis from the upright (the vertical taken square to the axis) to the
        /// frame's upward normal; 0 in a level frame.
        /// </summary>
        private static void RotateBeamSectionToFramePlane(FamilyInstance beam, double frameHostSlope, FrameVectors frameVectors, TotalFrame.CreateBeamSettings settings)
        {
            var axis = beam?.GetLocationCurve()?.Curve?.GetVectorOfCurve();
            if (axis == null || frameVectors?.Normal == null || DoubleUtilities.IsZero(frameHostSlope))
            {
                BeamCreator.SetSectionRotationParameter(beam, 0, settings);
                return;
            }

            var normal = frameVectors.Normal.DotProduct(XYZ.BasisZ) < 0 ? frameVectors.Normal.Negate() : frameVectors.Normal;
            var upright = XYZ.BasisZ - axis.Multiply(XYZ.BasisZ.DotProduct(axis));
            var across = normal - axis.Multiply(normal.DotProduct(axis));
            if (upright.IsZeroLength() || across.IsZeroLength())
                return;
            var angle = upright.AngleOnPlaneTo(across, axis);
            if (angle > System.Math.PI)
                angle -= 2 * System.Math.PI;
            BeamCreator.SetSectionRotationParameter(beam, angle, settings);
        }
    }
}
