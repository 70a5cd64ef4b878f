/*
 * Turning a member of a settings group's type as it is placed in a frame: to face a direction, half a
 * turn from where it is, or by the tools' right-side rotate type.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class CommonTypeInfoBase
    {
        /// <summary>
        /// Turns the member about its axis so that it faces along the direction when the frame faces its members
        /// left to right (against it otherwise), the other way when rotate180; records the 180-degree turn on it.
        /// </summary>
        public static void RotateBeamRevit(TotalFrame.CreateBeamSettings settings, FamilyInstance beam, XYZ direction, bool rotate180, FramingBeam framingBeam)
        {
            if (beam == null || direction == null)
                return;

            bool facingAlong = settings?.RotateFacingLeftToRight ?? true;
            if (rotate180)
                facingAlong = !facingAlong;

            UtilsWallPlus.RotateBeam(beam, direction, facingAlong);
            BeamCreator.SetIsRotated180(beam, rotate180);
        }

        /// <summary>Turns the member half a turn about its location line, from wherever it faces now.</summary>
        public static void RotateBeam180FromCurrentPosition(FamilyInstance beam)
        {
            if (beam?.Location is LocationCurve lc && lc.Curve is Line line)
            {
                ElementTransformUtils.RotateElement(beam.Document, beam.Id, line, Math.PI);
            }
        }

        /// <summary>
        /// Applies the tools' right-side rotate type to a member standing on a side of the frame: a member on the
        /// right (or, turned by rotate180, on the left) is rotated half a turn or flipped; None leaves it.
        /// </summary>
        public static void RotateByRightSideRotateType(TotalFrame frame, FamilyInstance beam, FrameSide side, bool rotate180)
        {
            if (frame == null || beam == null)
                return;

            bool isOnRightSide = (side == FrameSide.Right) != rotate180;
            if (!isOnRightSide)
                return;

            switch (frame.CommonWallFrameInfo.ToolsSettings.RIGHT_SIDE_ROTATE_TYPE)
            {
                case RightSideRotateType.Rotate:
                    RotateBeam180FromCurrentPosition(beam);
                    break;
                case RightSideRotateType.Flip:
                    if (beam.CanFlipFacing)
                        beam.flipFacing();
                    break;
            }
        }
    }
}
