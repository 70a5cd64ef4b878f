/*
 * Places, moves or removes the sill beam held by one sill segment of an opening, then sets the
 * beam's common parameters, lengthening, flanges, rotation and slopes. CreateUpdateSillBeam reads
 * the beam slot at totalCounter from the segment's FramingBeamsMngr. It deletes that beam when the
 * overlay manager refuses the insert curve or a delete setting applies. Otherwise it moves an
 * unlocked beam onto insertCurve, or creates one and stores it back in that slot. Every remaining
 * beam goes through the same parameter steps and ends in OnSillAdded, which hands it to
 * HeaderUpdaterBase.OnHeaderAdded as a sill stud.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Keeps the wall framing manager whose frame, host document and level every sill step reads;
    /// the field is protected so subclasses can use the same manager.
    /// </summary>
    public class SillUpdaterBase
    {
        protected WallFramingManager _frameManager;

        public SillUpdaterBase(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Returns the placed sill beam, or null when it was deleted or not created. The segment's
        /// FramingBeams list must already have an entry at totalCounter, because that index is both
        /// read and, for a new beam, written.
        /// </summary>
        public FamilyInstance CreateUpdateSillBeam(FrameOpeningSegment sillSegment,
            CustomJoinItemAnalyzed item,
            int totalCounter,
            Line insertCurve,
            FamilySymbolAndDimensionData currentType,
            XYZ resultingFacingOrientationAnySide,
            HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData,
            string openingUid,
            bool isJoinedSill, string tag,
            XYZ rotatedSillFacingOrientation,
            ExtendEndsData settings)
        {
            //if top segment - the height will be drawn from insert line
            var sillBeam = sillSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
            var beam = sillBeam
                .GetBeam(_frameManager.FrameHost.Document) as FamilyInstance;
            // Either condition drops the sill: the overlay manager refuses a sill header for this
            // curve, symbol and facing, or the stored beam has a delete setting. Because ||
            // short-circuits, the delete-setting check runs only when the overlay check passes.
            if (!OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve, currentType.Symbol, resultingFacingOrientationAnySide, false) ||
                DeleteStudService.DeleteStudIfHasDeleteSetting(sillBeam, _frameManager.FrameHost.Document, sillSegment.ProfileCurve, true))
            {
                if (beam != null)
                {
                    DocumentUtils.DeleteElement(beam);
                    beam = null;
                }

                // Always null at this point: either no beam existed or it was just deleted.
                return beam;
            }

            // A missing DissallowJoins setting counts as false.
            var doDisallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            // A locked beam is neither moved nor created here, but it still gets the parameter
            // updates below.
            if (!LanmeNo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.IsBeamLocked(beam))
            {
                if (beam != null)
                {
                    //recreating sill beam
                    //all position data is assigned
                    LanmeNo.Revit.FramingExtensions4D.Classes.Utils.UtilsWallPlus.AssignLocationCurve(beam, insertCurve, currentType.Symbol, sillSegment.ProfileCurve.FramingBeamsMngr, doDisallowJoins);
                }
                else
                {
                    //creating sill beam
                    beam = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _frameManager.FrameHost.Document, currentType.Symbol, _frameManager.FrameHostLevel, insertCurve, doDisallowJoins, false, openingUid);
                    // The new beam is written into the same slot, so later calls with the same
                    // totalCounter read this beam.
                    sillSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
                        new FramingBeam(beam, "");
                    sillBeam = sillSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
                }
            }

            if (beam != null) //updating the sill beam
            {
                sillBeam.Tag = tag;

                BeamCreator.SetCenterAndOtherCommonParameters(beam, _frameManager.Frame.GetCreateBeamData(), false);

                BeamCreator.DisallowJoins(beam);

                // Left connection data is applied to the beam's start and right connection data to
                // its end, the same order used for the flanges below.
                BeamCreator.SetLengthenParameters(beam, leftConnectionData.Lengthen, rightConnectionData.Lengthen);

                
                //first side - facing orientation, second - rotated facing orientation
                LanmeNo.Revit.FramingExtensions4D.Classes.Utils.BeamRotator.RotateSillSillHeader(_frameManager, item, rotatedSillFacingOrientation, beam, true);
                
                HeaderUpdaterBase.SetSlopesForHeaderSill(beam, _frameManager.Frame.CommonWallFrameInfo.FrameV);

                // Joined sills skip the per-end flanges and are not registered with the overlay
                // manager. Only stand-alone sills are added there, so later CanAddSillHeader
                // checks only see those.
                if (!isJoinedSill)
                {
                    BeamCreator.SetStartFlange(beam, leftConnectionData.Flange, false);
                    BeamCreator.SetEndFlange(beam, rightConnectionData.Flange, false);
                    OpeningUpdater.OverlayManagerSingelton.AddSillHeader(beam, StudType.SillStud, openingUid);
                }

                // Runs for joined and stand-alone sills alike and always passes true as the
                // one-segment flag.
                OnSillAdded(beam, true, leftConnectionData, rightConnectionData, settings);
            }
            return beam;

        }

        /// <summary>
        /// Fixes the stud type to SillStud so that sills reuse the header follow-up logic.
        /// </summary>
        public static void OnSillAdded(Element beam, bool isSimpleOneSegmentHeaderSill, HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, ExtendEndsData settings)
        {
            HeaderUpdaterBase.OnHeaderAdded(beam, isSimpleOneSegmentHeaderSill, StudType.SillStud, leftConnectionData, rightConnectionData, settings);
        }
    }
}
