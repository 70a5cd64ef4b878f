/*
 * Keeps the top cripple ridges of an opening's header frame matched to the header segments that
 * qualify for vertical ridges, then places one Revit beam per ridge. CreateUpdateCrippleRidges
 * first reconciles the stored ridge list with the filtered segments by position: it reuses
 * entries, adds missing ones, and deletes the beams of surplus ones. For each unlocked beam it
 * builds a line from the lower end of the segment's insert curve up to an end point from
 * GetCrippleRidgeEndPoint. That method tries an upward intersection with an element or opening
 * edge and falls back to the top wall profile. The line is then adjusted, and the beam is created
 * or relocated, rotated, sloped, joined and registered with the overlay manager.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge
{
    public class CrippleRidgeUpdater
    {
        private readonly WallFramingManager _framingManager;
        private readonly FrameOpening _fOpening;
        /// <summary>
        /// Supplies the filter that picks segments for ridges and the insert curve for each ridge.
        /// </summary>
        private readonly ComplexHeaderUpdater _slopedHeaderUpdater;
        /// <summary>
        /// Provides the intersector used to find ridge end points, and records each placed beam as
        /// a top cripple stud.
        /// </summary>
        private readonly OpeningOverlayManager _overlayManagerSingleton;
        private readonly FamilySymbol _topCrippleSymbol;
        /// <summary>
        /// Set from the opening's HeaderFrame at the start of each CreateUpdateCrippleRidges call.
        /// </summary>
        private OpeningHeaderFrame _fOpeningHeaderFrame;
        private RidgeBlock _crippleRidgeBlock;

        public CrippleRidgeUpdater(WallFramingManager framingManager, FrameOpening fOpening, ComplexHeaderUpdater slopedHeaderUpdater, OpeningOverlayManager overlayManagerSingleton, FamilySymbol topCrippleSymbol,RidgeBlock crippleRidgeBlock)
        {
            _crippleRidgeBlock = crippleRidgeBlock;
            _topCrippleSymbol = topCrippleSymbol;
            _overlayManagerSingleton = overlayManagerSingleton;
            _fOpening = fOpening;
            _framingManager = framingManager;
            _slopedHeaderUpdater = slopedHeaderUpdater;
        }

        public void CreateUpdateCrippleRidges()
        {
            try
            {
                _fOpeningHeaderFrame = _fOpening.HeaderFrame;

                // Only segments accepted by IsVerticalCreateRidges get a ridge; a segment's
                // position in this filtered list is the index of the ridge that follows it.
                var segments = _fOpeningHeaderFrame.Segments.Segments.Where(seg => _slopedHeaderUpdater.IsVerticalCreateRidges(seg)).ToList();

                // This list is changed in place, so the reconciliation below stays on the header
                // frame.
                var ridges = _fOpeningHeaderFrame.TopCripleRidges.CrippleRidges;
                // quyidagi koordinatalar boyicha cripple ridgelar chiziladi. 
                var ridgeSymbolData = new FamilySymbolAndDimensionData(_topCrippleSymbol);

                // Example: with 2 qualifying segments and no stored ridges, two left-side ridges
                // numbered 1 and 2 are added; stored ridges instead have their curve overwritten
                // by position.
                for (var index = 0; index < segments.Count; index++)
                {

                    if (ridges.Count <= index)
                    {
                        ridges.Add(new VerticalFrameSegment(segments[index].ProfileCurve.GetCurve(), index + 1, side: FrameSide.Left));
                    }
                    else
                    {
                        ridges[index].ProfileCurve.SetCurve(segments[index].ProfileCurve.GetCurve());
                    }
                }

                // Example: 3 segments and 5 ridges deletes the Revit beams of ridges 3 and 4
                // (0-based) and then removes those two entries. The lists end the same length,
                // which segments[index2] below depends on.
                if (ridges.Count > segments.Count)
                {
                    for (var index = segments.Count; index < ridges.Count; index++)
                    {
                        DocumentUtils.DeleteElements(ridges[index].GetAllBeams(_framingManager.FrameHost.Document), _framingManager.FrameHost.Document);

                    }

                    ridges.RemoveRange(segments.Count, ridges.Count - segments.Count);
                }

                var index2 = 0;

                foreach (var ridge in ridges)
                {
                    var disallowJoins = _framingManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;

                    var profileCurveRidge = ridge.ProfileCurve;

                    // Called with a count of 1 before this ridge's beams are walked.
                    profileCurveRidge.RemoveAddSegmentFramingBeams(1, _framingManager.FrameHost.Document);

                    for (int i = 0; i < profileCurveRidge.FramingBeamsMngr.FramingBeams.Count; i++)
                    {
                        var beam = profileCurveRidge.FramingBeamsMngr.FramingBeams[i].GetBeam(_framingManager.FrameHost.Document) as FamilyInstance;


                        // Beams reported as locked are left untouched, with no geometry or
                        // parameter changes.
                        if (!BeamCreator.IsBeamLocked(beam))
                        {

                            // The insert curve comes from the segment at the same position as this
                            // ridge; it is cast to Line, so a curve of another kind gives null.
                            var firstItemInCurve = _slopedHeaderUpdater.GetFirsItemInsertCurve(segments[index2], _crippleRidgeBlock) as Line;

                            var endPoint = firstItemInCurve.GetEndPoint(1); //end
                            var startPoint = firstItemInCurve.GetEndPoint(0); //start
                            var bottomPoint = startPoint;
                            bool notNormal = false;

                            // bottomPoint starts as the curve start; when the comparison along
                            // BottomToTop holds for start over end, the end becomes the bottom and
                            // notNormal marks the curve as reversed.
                            if (VectorUtils.IsPointGreatherThenInVector(startPoint, endPoint, _framingManager.FramesVectors.BottomToTop))
                            {
                                bottomPoint = endPoint;
                                notNormal = true;
                            }

                            var topProfileUid = string.Empty;

                            // With verticals in header or sill on, the insert curve is kept and
                            // only re-bound to start at bottomPoint when reversed. Otherwise the
                            // line runs from bottomPoint to the end found by
                            // GetCrippleRidgeEndPoint, which may also return a top profile uid.
                            if (_fOpening?.OpeningSettings?.TopCrippleBlock?.Settings?.CreateVerticalsInHeaderSill ?? false)
                            {
                                //from normal
                                if (notNormal)
                                    firstItemInCurve = LineUtils.NewLineBound(bottomPoint, firstItemInCurve.GetEndPoint(0));
                            }
                            else
                            {
                                // normal
                                firstItemInCurve = LineUtils.NewLineBound(bottomPoint, GetCrippleRidgeEndPoint(profileCurveRidge, bottomPoint, out topProfileUid));
                            }

                            // A uid is set only when the end came from the top wall profile. The
                            // end is then pulled back by that profile's top offset; an offset of
                            // 0.5 moves the end 0.5 against BottomToTop.
                            if (!string.IsNullOrWhiteSpace(topProfileUid))
                            {
                                var topProfileSegment = _framingManager.Frame.FindTopProfileSegment(topProfileUid);
                                var topOffset = ProfileTopOffsetCalculator.GetTopOffset(
                                _framingManager.Frame, topProfileSegment);

                                firstItemInCurve = LineUtils.NewLineBound(firstItemInCurve.GetEndPoint(0), firstItemInCurve.GetEndPoint(1) + _framingManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * topOffset);
                            }

                            // Applies any per-beam shift of the stud line along LeftToRight.
                            firstItemInCurve = Studs.Services.MoveStudService.MoveStudLineIfHasSettings(firstItemInCurve, profileCurveRidge.FramingBeamsMngr.FramingBeams[i], _framingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);


                            // Takes bottomPoint as the ridge start and may record a join with the
                            // header frame on the beam's start.
                            TopCrippleUpdater
                                 .GetStartIntersectionWithHeaderFrameIfNeeded(_framingManager.FrameHost.Document, _fOpening, bottomPoint, _framingManager.Frame.CommonWallFrameInfo.FrameV, profileCurveRidge.FramingBeamsMngr.FramingBeams[i], new SharedSegmentAndHeader(_fOpening, _framingManager.FrameHost.Document, _framingManager.Frame), _fOpening.OpeningInfo.OpeningUID, _framingManager.Frame);


                            // In verticals-in-header mode, a start join that is present is also
                            // copied to the end join.
                            if (_fOpening?.OpeningSettings?.TopCrippleBlock?.Settings?.CreateVerticalsInHeaderSill ?? false)
                            {
                                if (profileCurveRidge.FramingBeamsMngr.FramingBeams[i].JoinstoOnStart != null)
                                {
                                    profileCurveRidge.FramingBeamsMngr.FramingBeams[i].JoinstoOnEnd = profileCurveRidge.FramingBeamsMngr.FramingBeams[i].JoinstoOnStart;
                                }
                            }

                            // An existing beam is moved onto the new line with the ridge symbol. A
                            // missing one is created for this opening and wrapped in a FramingBeam
                            // that replaces the entry at i, built from the old entry.
                            if (beam != null)
                            {
                                UtilsWallPlus.AssignLocationCurve(beam, firstItemInCurve, ridgeSymbolData.Symbol, profileCurveRidge.FramingBeamsMngr, disallowJoins);
                            }
                            else
                            {
                                beam = BeamCreator.CreateBeam(_framingManager.Frame.GetCreateBeamData(), _framingManager.FrameHost.UniqueId, _framingManager.FrameHost.Document, ridgeSymbolData.Symbol, _framingManager.FrameHostLevel, firstItemInCurve, disallowJoins, false, _fOpening.OpeningInfo.OpeningUID);
                                profileCurveRidge.FramingBeamsMngr.FramingBeams[i] = new FramingBeam(beam, profileCurveRidge.FramingBeamsMngr.FramingBeams[i]);
                            }

                            // Each beam reaching this point, new or reused, gets common
                            // parameters, rotation, a slope given the top profile uid, and the
                            // top-opening slope and flange.
                            if (beam != null)
                            {
                                BeamCreator.SetCenterAndOtherCommonParameters(beam, _framingManager.Frame.GetCreateBeamData());

                                CommonTypeInfoBase.RotateBeamRevit(_framingManager.Frame.GetCreateBeamData(), beam, _framingManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _fOpening.TopCrippleStudsManager.Rotate180First, profileCurveRidge.FramingBeamsMngr.FramingBeams[i]);

                                BeamCreator.SetRoofSlope(beam, _framingManager.Frame, ExtendEndsData.GetDefault(), true, "", true, topProfileUid, null, null, false, false, true);
                                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(new SharedSegmentAndHeader(_fOpening, _framingManager.FrameHost.Document, _framingManager.Frame), beam, profileCurveRidge.FramingBeamsMngr.FramingBeams[i], _framingManager.Frame);

                                // Beam joins are written from the ridge's joins unless the steel
                                // tool is active.
                                var createBeamJoins = true;
                                if (GLOBAL_STATE.IsSteelTool())
                                    createBeamJoins = false;
                                
                                new StartEndDataSetter(_framingManager.Frame).SetFromJoins(profileCurveRidge, _framingManager.FrameHost.Document, createBeamJoins, false);

                                // Registers the beam with the overlay manager as a top cripple
                                // stud of this opening.
                                _overlayManagerSingleton.Add(beam, StudType.TopCrippleStud, openingUid: _fOpening.OpeningInfo.OpeningUID);
                            }
                        }
                    }
                    // Advances the segment index in step with the ridge list.
                    index2++;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Finds the upper end for a ridge starting at startPoint; topUid stays empty unless the
        /// top profile fallback is used.
        /// </summary>
        private XYZ GetCrippleRidgeEndPoint(ProfileCurve profileCurve, XYZ startPoint, out string topUid)
        {
            topUid = "";
            XYZ resultPoint = null;
            // Searches from startPoint along BottomToTop for an element or opening edge for this
            // opening, as a top cripple stud.
            var intersection = _overlayManagerSingleton.Intersector.IntersectWithElementOrOpeningEdgeHeader(startPoint, _framingManager.FrameHost.Fv.BottomToTop,
                 _fOpening.OpeningInfo.OpeningUID, StudType.TopCrippleStud,
           _framingManager.FrameHost.Fv.Normal, false);

            if (intersection != null)
            {
                resultPoint = intersection.Point;
                // The hit is stored as the end join of the first beam in the list (index 0),
                // whichever beam is being placed; an exception here is ignored.
                try
                {
                    profileCurve.FramingBeamsMngr.FramingBeams[0].JoinstoOnEnd = intersection; }
                catch { }
            }

            // Without a hit, the connected top profile segment for startPoint supplies both the
            // point and the uid.
            if (resultPoint == null)
            {
                var topSearch = ConnectsToTopBottomProfileHelper.GetFromFrame(_framingManager.Frame, 0);
                topUid = topSearch.GetConnectedTopSegmentUid(startPoint, out resultPoint);
            }

            return resultPoint;
        }
    }
}
