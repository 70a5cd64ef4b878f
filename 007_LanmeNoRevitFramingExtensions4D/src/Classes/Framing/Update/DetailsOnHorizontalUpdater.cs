/*
 * Places detail instances ("holes") on horizontal framing members, such as bottom and top plates,
 * sills, headers, top covers and bottom pads, wherever vertical segments of the calculated outer
 * profile cross them. CreateUpdateHoles takes the main vertical-hole settings and then each
 * additional tab in turn. For each one it stores the settings in the shared VertHoleSettings
 * field, resets Holes and runs the base update. Every Cut override reads VertHoleSettings, so that
 * field has to be assigned before they run. Each override chooses host beams, builds a callback
 * that turns an intersection into a VirtualBeam, which may be trimmed to a beam's location line,
 * and then passes the work to the base insertion helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;

/// <summary>
/// Updater for the DetailsOnHorizontal stud type. Its results are appended to
/// frame.DetailsOnHorizontalManager.InsertedDetails.
/// </summary>
public class DetailsOnHorizontalUpdater : DetailsUpdaterBase
{
    /// <summary>
    /// Passes every argument through to the base and supplies a fixed false for the base's fourth
    /// parameter.
    /// </summary>
    public DetailsOnHorizontalUpdater(FrameDatumPlane datumPlane, TotalFrame frame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand)
        : base(datumPlane, frame, frameHost, false, isRunningFromSeparateAddDetailsCommand)
    {
    }

    /// <summary>
    /// Runs the full create/update pass once for each settings tab. A single try wraps the whole
    /// loop, so an exception in one tab is swallowed and any tabs after it are skipped, while
    /// details already appended to InsertedDetails stay there.
    /// </summary>
    public void CreateUpdateHoles(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater)
    {
        try
        {
            //  calculate frame direction
            frameBottomToTopDirection = framingUpdater._frameManager.DatumPlane.BottomToTop;

            // Called before AdditionalTabs is enumerated, so the collection is initialised before
            // the loop reads it.
            frame.DetailsOnHorizontalManager.VertHoleSettings.InitAdditionalTabs(true, false);
            // The main settings object is always processed first, followed by each additional tab
            // in list order.
            foreach (var item in (new VerticalHolesInfo[] { frame.DetailsOnHorizontalManager.VertHoleSettings })
                .Concat(frame.DetailsOnHorizontalManager.VertHoleSettings.AdditionalTabs))
            {
                // Assigning this shared field switches the settings that CutBottom, CutTop,
                // CutSill, CutHeader, CutTopCover and CutBottomPad read.
                VertHoleSettings = item;
                // The stud type is overwritten on every tab before FixOpenClosed runs, because
                // FixOpenClosed receives it as an argument.
                VertHoleSettings.StudsType = StudType.DetailsOnHorizontal;

                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);

                Holes = new List<VerticalHoleInstance>();
                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);

                // Runs after creation and before the tracking dictionaries are cleared.
                CopyParameters(null);

                // These dictionaries are filled through AddToCreatedDictionary while a tab runs.
                // They are replaced here so that the next tab starts empty.
                createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                createdBeamsAndVertical = new Dictionary<Element, List<Element>>();
                // InsertedDetails is never cleared here, so it accumulates across tabs and across
                // calls.
                frame.DetailsOnHorizontalManager.InsertedDetails.AddRange(Holes);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Places details on bottom plates. The default is the topmost beams of each bottom segment
    /// with an untrimmed virtual beam. For side-face or bottom insert locations it switches to the
    /// bottommost beams and a callback that moves the virtual beam's start onto the beam line.
    /// </summary>
    public override void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
        // Does nothing unless the current tab enables bottom cutting.
        if (VertHoleSettings.CutBottom == true)
        {
            foreach (Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> item in calculated.GetBottomIntersections())
            {
                // Segments with no vertical intersections produce no details.
                if (item.Item2.Count > 0)
                {
                    List<FamilyInstance> placeOnBeams = TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, item.Item1.Seg, true);
                    if (placeOnBeams != null)
                    {
                        //  find horizontal plate (on the bottom side under the wall)
                        //  and calculate virtual beam for this height
                        Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback = (vecOfLeft, intersect, document) =>
                        {
                            // Default callback: the vertical beam at the intersection, left at its
                            // full length.
                            return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                        };

                        //  for header and cripple place at closest point to frame run center 
                        if (VertHoleSettings.BottomInsertLocation.IsLocationOnSideFaces() == true
                            || VertHoleSettings.BottomInsertLocation.IsLocationBottom())
                        {
                            // Side or bottom placement attaches to the lowest plate, and the
                            // callback built from that same list trims with top set to false.
                            placeOnBeams = TotalFrameUtils.GetBottomSegmentMostBottomBeams(doc, item.Item1.Seg, true);
                            getVirtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, false);
                        }

                        foreach (var placeOnBeam in placeOnBeams)
                        {
                            // Each candidate beam is checked separately, so a segment can receive
                            // details on several beams.
                            if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings) == true)
                            {
                                InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir,
                                    item, placeOnBeam,
                                    VertHoleSettings.BottomInsertLocation, getVirtualBeamCallback, StudType.BottomStud);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of CutBottom for top plates. The default is the bottommost beams of each top segment.
    /// For side-face or top insert locations it uses the topmost beams and a callback that replaces
    /// the virtual beam's end.
    /// </summary>
    public override void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
        // Does nothing unless the current tab enables top cutting.
        if (VertHoleSettings.CutTop == true)
        {
            foreach (Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> item in calculated.GetTopIntersections())
            {
                if (item.Item2.Count > 0)
                {
                    List<FamilyInstance> placeOnBeams = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, item.Item1.Seg, true);
                    if (placeOnBeams != null)
                    {
                        //  find horizontal plate (on the bottom side under the wall)
                        //  and calculate virtual beam for this height
                        Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback = (vecOfLeft, intersect, document) =>
                        {
                            // Default callback: the untrimmed vertical beam.
                            return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                        };

                        //  for header and cripple place at closest point to frame run center 
                        if (VertHoleSettings.TopInsertLocation.IsLocationOnSideFaces() == true
                            || VertHoleSettings.TopInsertLocation.IsLocationTop())
                        {
                            // Top or side placement attaches to the highest plate, and the
                            // callback built from that same list trims with top set to true.
                            placeOnBeams = TotalFrameUtils.GetTopSegmentMostTopBeams(doc, item.Item1.Seg, true);
                            getVirtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, true);
                        }

                        foreach (var placeOnBeam in placeOnBeams)
                        {
                            // Beams that fail the top/bottom check are skipped.
                            if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings) == true)
                            {
                                InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir,
                                    item, placeOnBeam,
                                    VertHoleSettings.TopInsertLocation, getVirtualBeamCallback, StudType.TopStud);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a callback that cuts the virtual beam where it meets a beam's location line. For each
    /// beam, the virtual curve is projected onto a plane through the beam's start point with the
    /// frame normal, extended to an unbound curve and intersected with the beam curve. If the curve
    /// runs from z=0 to z=3 and the crossing is at z=2.8, top=true gives 0..2.8 and top=false gives
    /// 2.8..3.
    /// </summary>
    private static Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> GetVirtualBeamCallback(TotalFrame totalWallFrame,
        List<FamilyInstance> placeOnBeams, bool top)
    {
        // The returned lambda captures the beam list and the flag, so all intersections on a
        // segment share them.
        return (vecOfLeft, intersect, document) =>
        {
            // Starts from the same untrimmed vertical beam as the default callback.
            VirtualBeam vBeam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

            // Any exception leaves the virtual beam as it was at that moment, either untrimmed or
            // trimmed by earlier beams, and it is still returned.
            try
            {
                // An empty list gives back the untrimmed virtual beam.
                if (placeOnBeams.Any() == true)
                {
                    // Later beams project the already trimmed curve, and each successful
                    // intersection overwrites the previous trim, so the last beam that intersects
                    // decides the result.
                    foreach (var placeOnBeam in placeOnBeams)
                    {
                        //  horizontal beam
                        Curve onBeam = placeOnBeam.GetLocationCurveCurve();
                        //  beam plane
                        Plane onBeamPlane = PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.FrameV.Normal, onBeam.GetEndPoint(0));
                        //  project vector
                        Curve projVectorOnBeam = vBeam.LocationCurve.CurveProjectionOnPlane(onBeamPlane);
                        //  line intersection point
                        XYZ? intersectionPoint = onBeam.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(projVectorOnBeam));
                        // A null intersection, for example when the curves don't cross, leaves the
                        // curve unchanged for this beam.
                        if (intersectionPoint != null)
                        {
                            if (top == true)
                            {
                                // Keeps the start point and ends the virtual beam on the beam
                                // line.
                                vBeam.LocationCurve = LineUtils.NewLineBound(vBeam.LocationCurve.GetEndPoint(0), intersectionPoint);
                            }
                            else
                            {
                                // Keeps the end point and starts the virtual beam on the beam
                                // line.
                                vBeam.LocationCurve = LineUtils.NewLineBound(intersectionPoint, vBeam.LocationCurve.GetEndPoint(1));
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // The caller receives either the trimmed or the original curve and never a null beam
            // from this lambda.
            return vBeam;
        };
    }

    /// <summary>
    /// Places details on opening sills, and only when both sill cutting and openings are enabled.
    /// For each sill segment a single host beam is used: the first of the topmost or bottommost
    /// beams.
    /// </summary>
    public override void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
        if (VertHoleSettings.CutSill == true
            && VertHoleSettings.IncludeOpenings == true)
        {
            //  init switch insert on top regulator
            bool insertOnTop = VertHoleSettings.SillInsertLocation == InsertLocation.ClosedFace
                || VertHoleSettings.SillInsertLocation.IsLocationTop();

            foreach (Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> item in calculated.GetSillIntersections(totalWallFrame, doc, insertOnTop, true))
            {
                if (item.Item2.Count > 0)
                {
                    FamilyInstance? placeOnBeam = null;
                    if (insertOnTop == true)
                    {
                        // Only the first returned beam is used, unlike the bottom and top plate
                        // cases, which loop over every beam.
                        placeOnBeam = TotalFrameUtils.GetSegmentMostTopBeam(doc, item.Item1.Seg).FirstOrDefault();
                    }
                    else
                    {
                        placeOnBeam = TotalFrameUtils.GetSegmentMostBottomBeam(doc, item.Item1.Seg).FirstOrDefault();
                    }

                    //  find horizontal plate (on the bottom side under the wall)
                    //  and calculate virtual beam for this height
                    Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback = (vecOfLeft, intersect, document) =>
                    {
                        // Default callback: the untrimmed vertical beam.
                        return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                    };

                    //  for header and cripple place at closest point to frame run center 
                    if (VertHoleSettings.SillInsertLocation.IsLocationOnSideFaces() == true
                        || VertHoleSettings.SillInsertLocation.IsLocationBottom())
                    {
                        // Side or bottom placement trims the virtual beam's end onto the chosen
                        // sill beam, because top is true.
                        getVirtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, new List<FamilyInstance>() { placeOnBeam }, true);
                    }

                    if (placeOnBeam != null && IsValidForTopBottomCut(placeOnBeam, VertHoleSettings) == true)
                    {
                        // Uses the same direction vector for every sill segment and tags the
                        // details as SillStud.
                        InsertDetailsOnSill(doc, totalWallFrame, framingSymbol, _frameStartToEndDir,
                            item, placeOnBeam,
                            VertHoleSettings.SillInsertLocation, getVirtualBeamCallback, StudType.SillStud);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places details on opening headers of the given header stud type. Each intersection group
    /// comes with its host beam. Unlike the other cuts, this one runs the full validation and
    /// insertion chain inline rather than through a shared insertion helper.
    /// </summary>
    public override void CutHeader(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated,
        XYZ vecOfLeft, StudType headerStudType)
    {
        // Requires this header type to be enabled for cutting and openings to be included.
        if (VertHoleSettings.IsSetToCut(headerStudType) == true
            && VertHoleSettings.IncludeOpenings == true)
        {
            // The insert location is looked up for the specific header stud type, so different
            // header types can be placed on different faces.
            InsertLocation headerInsertLocation = VertHoleSettings.GetHeaderInsertLocation(headerStudType);

            //  init switch insert on top regulator
            bool insertOnTop = headerInsertLocation == InsertLocation.OpenFace
                || headerInsertLocation.IsLocationTop();

            foreach (Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>> item in calculated.GetHeaderIntersections(
                totalWallFrame, doc, headerStudType, insertOnTop, true))
            {
                if (item.Item2.Count > 0)
                {
                    // The host beam for every intersection in this group.
                    FamilyInstance hostBeam = item.Item1;

                    if (hostBeam is not null)
                    {
                        //  use closer piece from intersection
                        //  use beam direction for last segment
                        //  use direction of both normal for other segments

                        //  find horizontal plate (on the bottom side under the wall)
                        //  and calculate virtual beam for this height
                        Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback = (vectorOfLeft, intersect, document) =>
                        {
                            return new VirtualBeam(GetVerticalBeam(vectorOfLeft, intersect, document));
                        };

                        //  for header and cripple place at closest point to frame run center 
                        if (headerInsertLocation.IsLocationOnSideFaces() == true
                            || headerInsertLocation.IsLocationBottom())
                        {
                            // Unlike GetVirtualBeamCallback, this callback trims whichever end
                            // lies closer to the intersection. For a curve from z=0 to z=3, an
                            // intersection at z=0.2 gives 0.2..3, and one at z=2.9 gives 0..2.9.
                            getVirtualBeamCallback = (vectorOfLeft, intersect, document) =>
                            {
                                VirtualBeam vBeam = new VirtualBeam(GetVerticalBeam(vectorOfLeft, intersect, document));

                                try
                                {
                                    if (hostBeam is not null)
                                    {
                                        //  horizontal beam
                                        Curve onBeam = hostBeam.GetLocationCurveCurve();
                                        //  beam plane
                                        Plane onBeamPlane = PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.FrameV.Normal, onBeam.GetEndPoint(0));
                                        //  project vector
                                        Curve projVectorOnBeam = vBeam.LocationCurve.CurveProjectionOnPlane(onBeamPlane);
                                        //  line intersection point
                                        XYZ? intersectionPoint = onBeam.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(projVectorOnBeam));
                                        if (intersectionPoint != null)
                                        {
                                            // A tie in distance falls into the else branch and
                                            // replaces the end point.
                                            if (intersectionPoint.DistanceTo(vBeam.LocationCurve.GetEndPoint(0))
                                                < intersectionPoint.DistanceTo(vBeam.LocationCurve.GetEndPoint(1)))
                                            {
                                                vBeam.LocationCurve = LineUtils.NewLineBound(intersectionPoint, vBeam.LocationCurve.GetEndPoint(1));
                                            }
                                            else
                                            {
                                                vBeam.LocationCurve = LineUtils.NewLineBound(vBeam.LocationCurve.GetEndPoint(0), intersectionPoint);
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }

                                // On a failure or a missing intersection the untrimmed virtual
                                // beam is returned.
                                return vBeam;
                            };
                        }

                        // A host beam that fails the check yields no header details at all.
                        if (IsValidForTopBottomCut(hostBeam, VertHoleSettings) == true)
                        {
                            // Each intersection has its own try, so a failure at one index is
                            // swallowed and the loop continues with the next.
                            for (int i = 0; i < item.Item2.Count; i++)
                            {
                                try
                                {
                                    // Picks the host face that matches the insert location and
                                    // outputs the point where the intersection meets it. A null
                                    // face skips this index.
                                    FaceAndTransfom? bottomTrFaceCmb = PickFaceForInsert(hostBeam, headerInsertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, null,
                                        item.Item2[i].Item1, out XYZ? intersectionPoint);
                                    if (bottomTrFaceCmb != null)
                                    {
                                        var tuple = item.Item2[i];
                                        Tuple<XYZ, CurveAndVerticalSegment>? transPointWithVector = tuple;

                                        // The virtual beam is computed before GetNextIndex because
                                        // that call needs it to find the neighbours.
                                        VirtualBeam vBeam = getVirtualBeamCallback(vecOfLeft, transPointWithVector, doc);
                                        // Returns the neighbouring index and outputs the previous
                                        // index and the offset type. Those neighbours are used in
                                        // the spacing and opening checks.
                                        int nextIndex = GetNextIndex(i, item.Item2.Count, vBeam, vecOfLeft, out OffsetFromType distanceOffsetType, out int prevIndex,
                                            StudType.INVALID);
                                        // Both the minimum spacing to the next intersection and
                                        // the crossing-openings rule must pass before any insert
                                        // point is computed.
                                        if (IsValidMinDistance(tuple.Item1, item.Item2, nextIndex, VertHoleSettings)
                                            && IsValidCrossOpenings(tuple.Item2, item.Item2[nextIndex].Item2, item.Item2[prevIndex].Item2, VertHoleSettings))
                                        {
                                            TwoBoundingPlanesOfElement? fcPlanes = null;
                                            XYZ? insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft, item.Item2, tuple, nextIndex, hostBeam, doc,
                                                headerInsertLocation, ref bottomTrFaceCmb, vBeam, out fcPlanes, distanceOffsetType, intersectionPoint, headerStudType);

                                            // The distance-length check runs after the insert
                                            // point is calculated and before the point is
                                            // projected.
                                            if (IsValidDistanceLength(VertHoleSettings, item.Item2, i, distanceOffsetType, false))
                                            {
                                                // Moves the calculated point onto the chosen host
                                                // face for the virtual beam and insert location.
                                                insertPoint = ProjectInsertPointOnHostFace(bottomTrFaceCmb, insertPoint, vBeam, headerInsertLocation);
                                                if (IsValidInsertPoint(insertPoint, bottomTrFaceCmb, distanceOffsetType, vBeam, hostBeam, headerInsertLocation, null)
                                                    //  if beam is outside host (not intersecting with host face, then do not create holes
                                                    //  validation is made before since intersection with host face does not work when beam is outside host
                                                    && IsBeamLcIntersectingFaceFlane(vBeam, bottomTrFaceCmb, hostBeam, fcPlanes, insertPoint, headerInsertLocation, headerStudType) == true)
                                                {
                                                    AddToCreatedDictionary(InsertHole(doc,
                                                        totalWallFrame, framingSymbol, item.Item1.UniqueId, hostBeam, bottomTrFaceCmb, tuple, insertPoint,
                                                        vecOfLeft, distanceOffsetType, vBeam, false, InsertLocation.None), hostBeam, true);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as CutTop, but the segments come from the top-cover intersections and the details
    /// are tagged TopCover using TopCoverInsertLocation.
    /// </summary>
    public override void CutTopCover(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
        // Does nothing unless top-cover cutting is enabled for the current tab.
        if (VertHoleSettings.CutTopCover == true)
        {
            foreach (Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> item in calculated.GetTopCoverIntersections(totalWallFrame, doc))
            {
                if (item.Item2.Count > 0)
                {
                    List<FamilyInstance> placeOnBeams = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, item.Item1.Seg, true);
                    if (placeOnBeams != null)
                    {
                        //  find horizontal plate (on the bottom side under the wall)
                        //  and calculate virtual beam for this height
                        Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback = (vecOfLeft, intersect, document) =>
                        {
                            // Default callback: the untrimmed vertical beam.
                            return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                        };

                        //  for header and cripple place at closest point to frame run center 
                        if (VertHoleSettings.TopCoverInsertLocation.IsLocationOnSideFaces() == true
                            || VertHoleSettings.TopCoverInsertLocation.IsLocationTop())
                        {
                            // Top or side placement uses the highest beams and trims the virtual
                            // beam's end.
                            placeOnBeams = TotalFrameUtils.GetTopSegmentMostTopBeams(doc, item.Item1.Seg, true);
                            getVirtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, true);
                        }

                        foreach (var placeOnBeam in placeOnBeams)
                        {
                            if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings) == true)
                            {
                                // Reuses the top insertion helper, so top covers follow the same
                                // placement rules as top plates.
                                InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir,
                                    item, placeOnBeam,
                                    VertHoleSettings.TopCoverInsertLocation, getVirtualBeamCallback, StudType.TopCover);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as CutBottom, but the segments come from the bottom-pad intersections and the
    /// details are tagged BottomPad using BottomPadInsertLocation.
    /// </summary>
    public override void CutBottomPad(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
        // Does nothing unless bottom-pad cutting is enabled for the current tab.
        if (VertHoleSettings.CutBottomPad == true)
        {
            foreach (Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> item in calculated.GetBottomPadIntersections(totalWallFrame, doc))
            {
                if (item.Item2.Count > 0)
                {
                    List<FamilyInstance> placeOnBeams = TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, item.Item1.Seg, true);
                    if (placeOnBeams != null)
                    {
                        //  find horizontal plate (on the bottom side under the wall)
                        //  and calculate virtual beam for this height
                        Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback = (vecOfLeft, intersect, document) =>
                        {
                            // Default callback: the untrimmed vertical beam.
                            return new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));
                        };

                        //  for header and cripple place at closest point to frame run center 
                        if (VertHoleSettings.BottomPadInsertLocation.IsLocationOnSideFaces() == true
                            || VertHoleSettings.BottomPadInsertLocation.IsLocationBottom())
                        {
                            // Bottom or side placement uses the lowest beams and moves the virtual
                            // beam's start onto them.
                            placeOnBeams = TotalFrameUtils.GetBottomSegmentMostBottomBeams(doc, item.Item1.Seg, true);
                            getVirtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, false);
                        }

                        foreach (var placeOnBeam in placeOnBeams)
                        {
                            if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings) == true)
                            {
                                // Reuses the bottom insertion helper, so pads follow the same
                                // placement rules as bottom plates.
                                InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir,
                                    item, placeOnBeam,
                                    VertHoleSettings.BottomPadInsertLocation, getVirtualBeamCallback, StudType.BottomPad);
                            }
                        }
                    }
                }
            }
        }
    }
}
