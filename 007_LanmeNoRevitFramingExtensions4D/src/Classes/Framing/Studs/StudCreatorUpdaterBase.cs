/*
 * The parameter update shared by the members placed as studs of a frame (the top and bottom cripples
 * of the openings call it before their own slope and flange settings). Written from its callers:
 * it sets what a stud of a custom connection block carries, as the additional stud blocks do.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudCreatorUpdaterBase
    {
        /// <summary>
        /// Sets the common parameters, turns the stud as its item says, sets the roof slope read from the
        /// segments it joins to (from the bottom one only when setSlopeFromBottom), its insert side, row and
        /// rotation flags, and the top angle of a stud turned by 90 degrees.
        /// </summary>
        public static void UpdateParameters(WallFramingManager frameManager, FamilyInstance beam, CustomJoinItemAnalyzed item,
            VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb,
            bool setSlopeFromBottom = true)
        {
            if (beam == null || frameManager?.Frame == null)
                return;
            var frame = frameManager.Frame;
            BeamCreator.SetCenterAndOtherCommonParameters(beam, frame.GetCreateBeamData(), false);
            bool isRotated = BeamRotator.RotateStud(frameManager, beam, fb, item?.Item?.JoinItemDefinition);
            BeamCreator.SetRoofSlope(beam, frame, item?.Item?.JoinItemDefinition?.ExtendEnds, setSlopeFromBottom,
                joinsToBottomSegment?.UID, true, joinsToTopSegment?.UID, null, null, isRotated);
            FrameEndsUpdater.SetInsertLeftRight(beam, item?.Item);
            CustomJoinUpdaterUtils.SetRowParameter(beam, item);
            BeamCreator.SetRotatedParametersSpecialCase180(beam, item);

            if (item?.Item?.JoinItemDefinition?.Rotate90 == true)
            {
                VerticalFrameSegmentUtils.SetTopAngleParameters(beam, segment, frame, false);
            }
        }
    }
}
