/*
 * Places or refreshes one header or sill beam for an opening segment and writes its framing
 * parameters. Both protected add methods follow the same path. They read the FramingBeam slot at
 * totalCounter from the segment's beam manager and ask the overlay manager whether the insert line
 * may take a header. If it may, they move the existing unlocked beam onto the line or create a new
 * one and store it back in that slot; if not, they delete the existing element. An accepted beam
 * then gets common parameters, joins switched off, rotation, slopes, flanges and lengthen values,
 * and is registered with the overlay manager unless the opening is joined. OnHeaderAdded runs
 * last.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils; 
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters {
    /// <summary>
    /// Shared placement logic for header-like beams; the stud type chosen at construction decides
    /// which role flag every beam placed by this instance receives.
    /// </summary>
    public class HeaderUpdaterBase {

        protected readonly WallFramingManager _frameManager;
        /// <summary>
        /// Role of the beams this updater places: OnHeaderAdded maps HeaderStud, SillStud and
        /// TopSupportHeaderStud to the IsHeader, IsSill and IsTopSupportHeader flags, and
        /// IsTopSupportHeader compares against it.
        /// </summary>
        protected readonly StudType _headerStudType;

        protected HeaderUpdaterBase(WallFramingManager frameManager, StudType headerStudType) {
            _frameManager = frameManager;
            _headerStudType = headerStudType;
        }

        /// <summary>
        /// Places a header whose rotation is derived only from the join item, with no side push. It
        /// returns the placed or updated beam, or null when the line is rejected. Any exception
        /// inside is swallowed and also yields null, so callers cannot tell a failure from a
        /// rejection.
        /// </summary>
        protected FamilyInstance AddNonRotatedHeaderBeam(string openingUid, CustomJoinItemAnalyzed item, XYZ frameBottomToTopVector, FrameOpeningSegment segment, int totalCounter, Line insertCurve, FamilySymbol framingSymbol, bool isTopSupportHeader
            , HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, string tag, bool isJoinedOpening, ExtendEndsData settings) {
            try {
                // The slot index ties this call to one member of the segment's beam list. The
                // stored element may no longer exist, and then GetBeam gives no beam and the
                // create branch below is taken.
                FramingBeam framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
                FamilyInstance beam = framingBeam.GetBeam(_frameManager.FrameHost.Document) as FamilyInstance;

                // The beam is kept only when the overlay manager accepts the line for this symbol
                // and orientation, and the delete-setting service does not report the stud as
                // removed; any other outcome falls to the delete branch.
                if (OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve, framingSymbol, frameBottomToTopVector, isTopSupportHeader) && !DeleteStudService.DeleteStudIfHasDeleteSetting(framingBeam, _frameManager.FrameHost.Document, segment.ProfileCurve, true)) {
                    // add or update one, if added, set properties
                    var dissallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue ? _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value : false;

                    // A locked beam is neither moved nor recreated, but if it exists it still
                    // receives the parameter, rotation, slope and flange steps below.
                    if (!BeamCreator.IsBeamLocked(beam)) {
                        if (beam != null) {
                            beam.AssignLocationCurve(insertCurve, framingSymbol, segment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                        }
                        else {
                            beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _frameManager.FrameHost.Document, framingSymbol, _frameManager.FrameHostLevel, insertCurve, dissallowJoins, false, openingUid);
                            // The new FramingBeam is built from the previous slot entry and
                            // replaces it, so the next update finds the created element in the
                            // same slot.
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(beam, framingBeam);
                            framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
                        }
                    }

                    if (beam != null) {
                        BeamCreator.SetCenterAndOtherCommonParameters(beam, _frameManager.Frame.GetCreateBeamData(), false);
                        BeamCreator.DisallowJoins(beam);
                        framingBeam.Tag = tag;
                        // Lengthen values come from the side connection data: left feeds the beam
                        // start and right feeds the beam end.
                        BeamCreator.SetLengthenParameters(beam, leftConnectionData.Lengthen, rightConnectionData.Lengthen);

                        // The null push vector is what makes this the non-rotated variant;
                        // AddRotatedHeaderBeam passes pushToSideVec here instead.
                        BeamRotator.RotateSillSillHeader(_frameManager, item, null, beam, false); 
                        SetSlopesForHeaderSill(beam, _frameManager.Frame.CommonWallFrameInfo.FrameV);

                        // For joined openings, flanges and overlay registration are skipped for
                        // this beam.
                        if (!isJoinedOpening) {
                            BeamCreator.SetStartFlange(beam, leftConnectionData.Flange, false);
                            BeamCreator.SetEndFlange(beam, rightConnectionData.Flange, false); 
                            OpeningUpdater.OverlayManagerSingelton.AddSillHeader(beam, _headerStudType, openingUid);
                        }
                    }
                    // Passes true for the one-segment flag, so both LEFT_SIDE and RIGHT_SIDE are
                    // set on every header placed here.
                    OnHeaderAdded(beam, isSimpleOneSegmentHeaderSill: true, _headerStudType, leftConnectionData, rightConnectionData, settings);

                }
                else {
                    // A rejected line removes any existing element, and the method returns null
                    // for it.
                    beam.DeleteElement();
                    beam = null;
                }
                return beam;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same placement flow as AddNonRotatedHeaderBeam, with some differences. pushToSideVec
        /// shifts the beam in the rotation step, and the tag is always HeaderX1. Flanges are set
        /// before slopes and lengthen values. There is no surrounding try, so exceptions reach the
        /// caller.
        /// </summary>
        protected FamilyInstance AddRotatedHeaderBeam(FrameOpeningSegment segment, CustomJoinItemAnalyzed item, HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData,
                                                     int totalCounter, string openingUid, bool isJoinedHeader, Line insertCurve, FamilySymbol neededSymbol, XYZ desiredFacingOrientationAnySide, bool isTopSupportHeader, XYZ pushToSideVec,ExtendEndsData settings) {

            FramingBeam fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
            FamilyInstance beam = fb.GetBeam(_frameManager.FrameHost.Document) as FamilyInstance;

            // The acceptance test uses the desired facing orientation rather than the frame's
            // bottom-to-top vector.
            if (OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve, neededSymbol, desiredFacingOrientationAnySide, isTopSupportHeader) && !DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _frameManager.FrameHost.Document, segment.ProfileCurve, true)) {

                var dissallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue ? _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value : false;
                if (!BeamCreator.IsBeamLocked(beam)) {
                    if (beam != null) {
                        beam.AssignLocationCurve(insertCurve, neededSymbol, segment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                    }
                    else {
                        beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _frameManager.FrameHost.Document, neededSymbol, _frameManager.FrameHostLevel, insertCurve, dissallowJoins, false, openingUid);
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(beam, fb);
                        fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
                    }
                }
                if (beam != null) {
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frameManager.Frame.GetCreateBeamData(), false);
                    BeamCreator.DisallowJoins(beam);
                    fb.Tag = "HeaderX1";
                    // pushToSideVec lets the rotator move the beam to one side of the wall as well
                    // as turn it.
                    BeamRotator.RotateSillSillHeader(_frameManager, item, pushToSideVec, beam, false);

                    if (!isJoinedHeader) {
                        BeamCreator.SetStartFlange(beam, leftConnectionData.Flange, false);
                        BeamCreator.SetEndFlange(beam, rightConnectionData.Flange, false);
                    }

                    SetSlopesForHeaderSill(beam, _frameManager.Frame.CommonWallFrameInfo.FrameV);
                    BeamCreator.SetLengthenParameters(beam, leftConnectionData.Lengthen, rightConnectionData.Lengthen);

                    // As with the flanges, a joined header is not registered with the overlay
                    // manager.
                    if (!isJoinedHeader) {
                        OpeningUpdater.OverlayManagerSingelton.AddSillHeader(beam, _headerStudType, openingUid);
                    }
                    OnHeaderAdded(beam, isSimpleOneSegmentHeaderSill: true, _headerStudType, leftConnectionData, rightConnectionData,settings);
                }
            }
            else {
                beam.DeleteElement();
                beam = null;
            }
            return beam;
        }

        /// <summary>
        /// Marks a placed beam as a top/bottom plate, sets exactly one role flag for the three
        /// header-like stud types (none for any other type), and sets both side flags for a simple
        /// one-segment member. It then applies end extensions, start from the left connection data
        /// and end from the right.
        /// </summary>
        public static void OnHeaderAdded(Element beam, bool isSimpleOneSegmentHeaderSill, StudType headerType, HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData,
                                         ExtendEndsData settings) {
            beam.SetParameterValue(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE, true);
            if(headerType == StudType.HeaderStud) {
                beam.SetParameterValue(GLOBAL_PARAMETERS.IsHeader, true);
            }
            else if (headerType == StudType.SillStud) {
                beam.SetParameterValue(GLOBAL_PARAMETERS.IsSill, true);
            }
            else if(headerType == StudType.TopSupportHeaderStud) {
                beam.SetParameterValue(GLOBAL_PARAMETERS.IsTopSupportHeader, true);
            }

            if (isSimpleOneSegmentHeaderSill) {
                beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
                beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
            }

            BeamEndExtendService.SetStartExtended(beam, leftConnectionData, settings, headerType);
            BeamEndExtendService.SetEndExtended(beam, rightConnectionData, settings, headerType);
            
        }

        /// <summary>
        /// Reads one slope from the beam against the frame vectors and writes it to the end, start
        /// and roof slope parameters, so all three always hold the same value.
        /// </summary>
        public static void SetSlopesForHeaderSill(FamilyInstance beam, FrameVectors fv) {
            var slope = BeamCreator.GetSlope(beam, fv, true);
            beam.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, slope);
            beam.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, slope);
            beam.SetParameterValue(GLOBAL_PARAMETERS.ROOF_SLOPE, slope);
        }

        /// <summary>
        /// True only when this updater was built for top support headers.
        /// </summary>
        protected bool IsTopSupportHeader() => _headerStudType == StudType.TopSupportHeaderStud;
    }
}
