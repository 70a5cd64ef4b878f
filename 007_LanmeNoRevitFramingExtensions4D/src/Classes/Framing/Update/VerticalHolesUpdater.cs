/*
 * Places vertical-hole details on the frame members of a wall frame, once for each hole settings
 * tab. CreateUpdateHoles walks the main settings and then each additional tab, sets the shared
 * VertHoleSettings and a fresh Holes list, runs the base update, and appends the results to the
 * frame's hole manager. The Cut overrides read the current VertHoleSettings. Each one checks that
 * zone's flag, gets intersections from the calculated outer profile, chooses the beams to place
 * on, and inserts details through base-class helpers. GetVirtualBeamCallback builds the callback
 * that trims a vertical beam to where it meets the placement beams.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class VerticalHolesUpdater : DetailsUpdaterBase
    {
        public VerticalHolesUpdater(FrameDatumPlane datumPlane, TotalFrame frame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand)
            : base(datumPlane, frame, frameHost, true, isRunningFromSeparateAddDetailsCommand)
        {
        }

        /// <summary>
        /// Tabs run one after another and share base-class state, so each pass resets what the
        /// previous one left behind.
        /// </summary>
        public void CreateUpdateHoles(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater, List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> openingBoxes = null, List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> openingBoxesRealHeight = null)
        {
            // An exception in any tab is swallowed here and ends the loop, so the tabs after it
            // get no holes.
            try
            {
                // Set once, before the loop, so every tab uses the datum plane's bottom-to-top
                // direction.
                frameBottomToTopDirection = datumPlane.BottomToTop;
                // Runs before AdditionalTabs is read in the loop header, so the tabs it sets up
                // are included.
                frame.VerticalHoleManager.VertHoleSettings.InitAdditionalTabs(true, false);
                // The main settings come first, followed by each additional tab.
                foreach (var s in (new VerticalHolesInfo[] { frame.VerticalHoleManager.VertHoleSettings }).Concat(frame.VerticalHoleManager.VertHoleSettings.AdditionalTabs))
                {
                    // The Cut overrides read this field, so it must be set before the inner update
                    // runs.
                    VertHoleSettings = s;
                    InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
                   
                    // A new list for each tab, so only this tab's instances are added at the end
                    // of the pass.
                    Holes = new List<VerticalHoleInstance>();
                    CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
                    CopyParameters(null);
                    // Cleared after CopyParameters has used them, so the next tab starts with
                    // empty beam maps.
                    createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                   
                    createdBeamsAndVertical = new Dictionary<Element, List<Element>>();
                    // Results from all tabs build up in the manager's InsertedDetails.
                    frame.VerticalHoleManager.InsertedDetails.AddRange(Holes);

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only when the current tab enables bottom cuts. Intersections whose second item is
        /// empty are skipped, and so are null beams.
        /// </summary>
        public override void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutBottom)
            {
                var intersections = calculated.GetBottomIntersections();
                // The default callback places the detail on the untrimmed vertical beam.
                Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Autodesk.Revit.DB.Document, VirtualBeam> callback = (vecOfLeft, intersect, document) =>
                {
                    return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                };

                foreach (var v in intersections)
                {
                    if (v.Item2.Count > 0)
                    {
                        var beams = v.Item1.Seg.GetAllBeams(doc);

                        foreach (var beam in beams)
                        {
                            if (beam != null)
                            {
                                // For side-face or bottom locations, the callback is replaced with
                                // one that trims the vertical beam's start to this bottom beam.
                                // The replacement stays assigned for the rest of the loops.
                                if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.BottomInsertLocation) || InsertLocationUtils.IsLocationBottom(VertHoleSettings.BottomInsertLocation))
                                {
                                    callback = GetVirtualBeamCallback(totalWallFrame, new List<FamilyInstance> { beam }, false);
                                }

                                // The beam must also pass the shared top/bottom validity check for
                                // the current settings.
                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, v, beam, VertHoleSettings.BottomInsertLocation, callback, StudType.BottomStud);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors CutBottom for top intersections and the top insert location, passing top=true so
        /// the trim moves the vertical beam's end.
        /// </summary>
        public override void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutTop)
            {
                var intersections = calculated.GetTopIntersections();
                Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Autodesk.Revit.DB.Document, VirtualBeam> callback = (vecOfLeft, intersect, document) =>
                {
                    return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                };

                foreach (var v in intersections)
                {
                    if (v.Item2.Count > 0)
                    {
                        var beams = v.Item1.Seg.GetAllBeams(doc);

                        foreach (var beam in beams)
                        {
                            if (beam != null)
                            {
                                // For side-face or top locations, the end of the vertical beam is
                                // trimmed to this top beam.
                                if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.TopInsertLocation) || InsertLocationUtils.IsLocationTop(VertHoleSettings.TopInsertLocation))
                                {
                                    callback = GetVirtualBeamCallback(totalWallFrame, new List<FamilyInstance> { beam }, true);
                                }

                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, v, beam, VertHoleSettings.TopInsertLocation, callback, StudType.TopStud);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs both the sill flag and IncludeOpenings. The default, untrimmed callback is always
        /// used, whatever the sill insert location.
        /// </summary>
        public override void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutSill && VertHoleSettings.IncludeOpenings)
            {
                var intersections = calculated.GetSillIntersections(totalWallFrame, doc, false, false);
                Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Autodesk.Revit.DB.Document, VirtualBeam> callback = (vecOfLeft, intersect, document) =>
                {
                    return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                };

                foreach (var v in intersections)
                {
                    if (v.Item2.Count > 0)
                    {
                        var beams = v.Item1.Seg.GetAllBeams(doc);

                        foreach (var beam in beams)
                        {
                            if (beam != null)
                            {
                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    InsertDetailsOnSill(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, v, beam, VertHoleSettings.SillInsertLocation, callback, StudType.SillStud);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each top-cover intersection, details go on the lowest beams of the top segment by
        /// default. A null result for the segment skips that intersection.
        /// </summary>
        public override void CutTopCover(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutTopCover)
            {
                var intersections = calculated.GetTopCoverIntersections(totalWallFrame, doc);

                foreach (var v in intersections)
                {
                    if (v.Item2.Count > 0)
                    {
                        var beamsL = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, v.Item1.Seg, true);

                        if (beamsL != null)
                        {
                            var beams = beamsL;
                            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Autodesk.Revit.DB.Document, VirtualBeam> callback = (vecOfLeft, intersect, document) =>
                            {
                                return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                            };

                            // For side-face or top locations, placement moves to the topmost beams
                            // of the segment, and the vertical beam is trimmed up to them.
                            if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.TopCoverInsertLocation) || InsertLocationUtils.IsLocationTop(VertHoleSettings.TopCoverInsertLocation))
                            {
                                beams = TotalFrameUtils.GetTopSegmentMostTopBeams(doc, v.Item1.Seg, true);

                                callback = GetVirtualBeamCallback(totalWallFrame, beams, true);
                            }

                            foreach (var beam in beams)
                            {

                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, v, beam, VertHoleSettings.TopCoverInsertLocation, callback, StudType.TopCover);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors CutTopCover for bottom pads. Details go on the highest beams of the bottom
        /// segment by default.
        /// </summary>
        public override void CutBottomPad(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutBottomPad)
            {
                var intersections = calculated.GetBottomPadIntersections(totalWallFrame, doc);

                foreach (var v in intersections)
                {
                    if (v.Item2.Count > 0)
                    {
                        var beamsL = TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, v.Item1.Seg, true);


                        if (beamsL != null)
                        {
                            var beams = beamsL;
                            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Autodesk.Revit.DB.Document, VirtualBeam> callback = (vecOfLeft, intersect, document) =>
                            {
                                return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                            };

                            // For side-face or bottom locations, placement moves to the lowest
                            // beams of the segment, and the vertical beam's start is trimmed to
                            // them.
                            if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.BottomPadInsertLocation) || InsertLocationUtils.IsLocationBottom(VertHoleSettings.BottomPadInsertLocation))
                            {
                                beams = TotalFrameUtils.GetBottomSegmentMostBottomBeams(doc, v.Item1.Seg, true);
                                callback = GetVirtualBeamCallback(totalWallFrame, beams, false);
                            }

                            foreach (var beam in beams)
                            {
                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, v, beam, VertHoleSettings.BottomPadInsertLocation, callback, StudType.BottomPad);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a callback that builds the vertical beam and then trims it against each
        /// placement beam in turn. With top, the start is kept and the end is moved. Otherwise the
        /// end is kept and the start is moved. Because each hit trims the curve the previous beam
        /// left, the last beam that intersects sets that end. For example, take a curve from height
        /// 0 to 3 whose projection meets a top beam at height 2.8. It becomes a line from its
        /// original start to the point at 2.8.
        /// </summary>
        private static Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Autodesk.Revit.DB.Document, VirtualBeam> GetVirtualBeamCallback(TotalFrame totalWallFrame, List<FamilyInstance> placeOnBeams, bool top)
        {
            return (vecOfLeft, intersect, document) =>
            {
                VirtualBeam beam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                try
                {
                    // An empty list returns the vertical beam untrimmed.
                    if (placeOnBeams.Any())
                    {
                        foreach (var v in placeOnBeams)
                        {
                            var curve = Geometry.LocationUtils.GetLocationCurveCurve(v);
                            // The plane passes through the placement beam's start and is normal to
                            // the frame's FrameV plane. Projecting onto it brings the vertical
                            // curve into the placement beam's plane.
                            var plane = Geometry.PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.FrameV.Normal, curve.GetEndPoint(0));
                            var curveOnPlane = Geometry.ProjectionUtils.CurveProjectionOnPlane(beam.LocationCurve, plane);
                            // The projection is made unbound so a crossing is still found when the
                            // placement beam lies beyond the vertical curve's ends. This is what
                            // allows the beam to be extended as well as shortened.
                            var xyz = Geometry.IntersectionUtils.GetCurvesIntersectionPoint(curve, Geometry.CurveUtils.MakeUnbound(curveOnPlane), null);
                          
                            // A null result means no crossing, and the curve is left as it was.
                            if (xyz is not null)
                            {
                                if (top)
                                {
                                    // Top: the original start is kept, and the curve ends at the
                                    // crossing.
                                    beam.LocationCurve = Geometry.LineUtils.NewLineBound(beam.LocationCurve.GetEndPoint(0), xyz);
                                }
                                else
                                {
                                    // Bottom: the curve starts at the crossing, and the original
                                    // end is kept.
                                    beam.LocationCurve = Geometry.LineUtils.NewLineBound(xyz, beam.LocationCurve.GetEndPoint(1));
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                // If an exception was swallowed, the beam is returned with whatever trimming was
                // done before it.
                return beam;
            };
        }
    }
}
