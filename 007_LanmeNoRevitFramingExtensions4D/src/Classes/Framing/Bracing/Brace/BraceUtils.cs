/*
 * Helpers of the brace updaters. Braces on floors and roofs turn the other way round than in a wall (the
 * frame's normal points up there, not out of the wall), and the reversed facing of wall braces at
 * studs is left to walls. A brace set to a side of the layer has its insert flag on the side its run
 * faces: left when it runs along the frame's left direction for the external side, right for the
 * internal side, the other way when it runs back. Written from its callers (BraceUpdater,
 * BraceGroupUpdater).
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public static partial class BraceUtils
    {
        public static bool RotateBracesInFloorRoofSimmilarLogicAsWall() => GLOBAL_STATE.IsFloorRoof();

        public static void SetBraceInsertLeftRight(FamilyInstance brace, BraceAddPossiton addToSide, XYZ direction, XYZ leftDirection)
        {
            if (brace == null)
                return;
            bool isLeft = false;
            bool isRight = false;
            if ((addToSide == BraceAddPossiton.ToExternalSide || addToSide == BraceAddPossiton.ToInternalSide)
                && direction != null && leftDirection != null)
            {
                bool runsLeft = leftDirection.IsVectorPointingToSide(direction);
                isLeft = runsLeft == (addToSide == BraceAddPossiton.ToExternalSide);
                isRight = !isLeft;
            }

            brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, isLeft);
            brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, isRight);
            BeamCreator.SetSide(brace, addToSide);
        }
    }
}
