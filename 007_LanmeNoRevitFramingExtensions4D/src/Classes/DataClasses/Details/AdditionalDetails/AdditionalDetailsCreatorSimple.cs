/*
 * Places detail family instances on a vertical face of framing members (studs or plates), spaced
 * along each member's location curve. The public Create resolves the detail symbol once. For each
 * member it computes a face search direction, opens one transaction and runs the per-member pass,
 * repeating the pass while the user keeps picking an intersecting element if that mode is
 * configured. The per-member pass collects candidate planar faces (including nested subcomponents)
 * and derives a start point from the curve end, an optional picked element and the face edges. It
 * then steps along the member, inserting a detail on the candidate face farthest along the search
 * direction, and records, cuts, marks and fills each detail. Exceptions are caught and ignored at
 * nearly every level, so one failing member or insertion does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Settings are read from the configuration on every call, so one instance can be reused for
    /// several selections as long as the configuration object is kept current.
    /// </summary>
    public class AdditionalDetailsCreatorSimple
    {
        protected readonly Document _doc;
        protected DetailOnVerticalConfig _configuration;
        /// <summary>
        /// Passed to the origin-point calculation for the rule that starts from the curve end
        /// nearer to a picked point; while it is null that rule keeps the start end.
        /// </summary>
        private XYZ _pickedPoint;

        public AdditionalDetailsCreatorSimple(Document doc, DetailOnVerticalConfig configuration)
        {
            _doc = doc;
            _configuration = configuration;
        }

        /// <summary>
        /// A null or empty list, or a detail symbol that cannot be resolved, makes this return
        /// without opening any transaction.
        /// </summary>
        public void Create(List<FamilyInstance> studs)
        {
            try
            {
                if (studs != null && studs.Count > 0)
                {
                    var fs = GetDetailSymbol();
                    if (fs != null)
                    {
                        foreach (FamilyInstance stud in studs)
                        {
                            // The frame, host and stud/plate flags are gathered before the
                            // transaction because they only read data and feed both the search
                            // direction and the per-member pass.
                            var wallFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud);

                            var frameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud);
                            var isPlate = BeamAutoParameterFiller.IsPlate(stud);
                            var isStud = BeamAutoParameterFiller.IsStud(stud);

                            // The direction is fixed per member, so every repeated pass in
                            // multiple mode searches the same side of that member.
                            XYZ searchDirection = GetSearchDirection(stud, isPlate, wallFrame.CommonWallFrameInfo.FrameV);

                            // One transaction per member keeps the details of one member together,
                            // and a failure on one member does not roll back details already
                            // placed on earlier members.
                            var tr = new Transaction(_doc, "Add Details On Vertical Faces");
                            tr.Start();

                            try
                            {
                                // In multiple mode the pass reports whether the user picked a
                                // second element that gave an intersection point. Cancelling,
                                // picking nothing usable, finding no faces or an early exception
                                // leaves the flag false and ends the loop.
                                if (_configuration.CalculateOffsetFromAnotherPickedElement && _configuration.AddMultiple)
                                {
                                    var hasNext = true;

                                    while (hasNext == true)
                                    {
                                        Create(stud, searchDirection, wallFrame, frameHost, isStud, fs, out hasNext);
                                    }
                                }
                                else
                                {
                                    Create(stud, searchDirection, wallFrame, frameHost, isStud, fs);
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // Commit runs in finally, so details inserted before an exception
                                // are kept. A failing commit is ignored and the loop moves on to
                                // the next member.
                                try
                                {
                                    tr.Commit();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Single-pass form used when details are not repeated from picked elements; the selection
        /// flag is discarded.
        /// </summary>
        private void Create(FamilyInstance stud, XYZ searchDirection, TotalFrame wallFrame, FramingHost frameHost, bool isStud, FamilySymbol fs)
        {
            Create(stud, searchDirection, wallFrame, frameHost, isStud, fs, out _);
        }

        /// <summary>
        /// Sets the out flag false first, so any early exit or caught exception ends a caller's
        /// repeat loop.
        /// </summary>
        private void Create(FamilyInstance stud, XYZ searchDirection, TotalFrame wallFrame, FramingHost frameHost, bool isStud, FamilySymbol fs, out bool secondElementWasSelected)
        {
            secondElementWasSelected = false;

            try
            {
                var inserteds = new List<FamilyInstance>();
                // Passing true for allowAlways merges nested subcomponent faces with the member's
                // own biggest faces, whatever the nested-element settings say.
                var faces = GetBiggestFaceByDirectionIncludedNested(stud, searchDirection, (e) => true, true);

                if (faces.Count > 0)
                {
                    // The largest face by area is used only for computing the start point; each
                    // detail's own face is chosen again per point.
                    var face = faces.OrderBy(x => x.Face.Area).Last();

                    if (face != null)
                    {
                        // Needs in a case if this is a first element to create this dictionary
                        try
                        {
                            wallFrame.InitAdditionalManagerIfEmpty();
                        }
                        catch { }

                        var frameHostWall = frameHost;
                        // Order matters here. The datum plane is built through the curve end point
                        // before that point is replaced by a picked intersection, snapped to a
                        // face edge or shifted by the bottom start offset.
                        var zeroPoint = GetInitialZeroPointAndPlacingVector(out XYZ placingVector, stud, _pickedPoint, _configuration.DefaultOriginPointType);
                        var frameDatumPlane = GetFrameDatumPlane(frameHostWall, zeroPoint);
                        // In picked-element mode this is where the user is prompted, once per
                        // pass.
                        zeroPoint = RecalculateZeroPointFromVirtualIntersectionIfNeeded(zeroPoint, stud, out secondElementWasSelected);
                        zeroPoint = RecalculateZeroPoint(frameDatumPlane, zeroPoint, isStud, face.Face as PlanarFace, stud.GetLocationCurveCurve(), placingVector);
                        zeroPoint = frameDatumPlane.OffsetPointOnLayerSurface(zeroPoint, placingVector, _configuration.BottomStartOffset, false);

                        var insPointOrg = zeroPoint;
                        // Example: a start offset of 100, spacing of 400 and an amount of 3 place
                        // details at 100, 500 and 900 from the zero point along the placing
                        // vector. A zero or negative amount places nothing.
                        for (int i = 0; i < _configuration.TotalAmount; i++)
                        {
                            try
                            {
                                var face0 = face;

                                // Re-chosen at every point because faces of nested parts may only
                                // cover part of the member's length.
                                face0 = GetMostDistantFaceToInsert(faces, insPointOrg, searchDirection, face0);

                                // The point is moved into the face's own coordinates with the
                                // inverse transform before projecting, then mapped back to model
                                // coordinates below.
                                var insPoint = ProjectionUtils.GetPointProjected(face0.Face, face0.T.Inverse.OfPoint(insPointOrg));

                                if (insPoint != null)
                                {
                                    XYZ revisedInsPoint = face0.T.OfPoint(insPoint);

                                    if (revisedInsPoint != null)
                                    {
                                        XYZ rotation = XYZ.Zero;
                                        FamilyInstance newDetail = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(_doc, face0.Face, revisedInsPoint, rotation, fs);

                                        if (newDetail != null)
                                        {
                                            // The detail is turned to face opposite the frame
                                            // normal before it is persisted or rotated.
                                            DetailsUpdaterBase.FlipFacingToDirection(newDetail, frameHost.Fv.Normal.Negate());

                                            inserteds.Add(newDetail);
                                            if (frameHost != null)
                                                StudInfo.PersistOn(newDetail, frameHost.UniqueId, null);

                                            if (newDetail.CanFlipWorkPlane && _configuration.FlipWorkPlane)
                                                newDetail.IsWorkPlaneFlipped = true;

                                            OnDetailCreated(wallFrame, newDetail);

                                            // The document is regenerated first so the new
                                            // instance's location point is current before the
                                            // rotation axis is built through it along the face
                                            // normal.
                                            if (_configuration.RotateAngle.Is0Or360() == false)
                                            {
                                                _doc.RegenerateDocument();

                                                Line axis = LineUtils.NewLineUnbound(LocationUtils.GetLocationPointPoint(newDetail), ((PlanarFace)face0.Face).FaceNormal);
                                                TransformationUtils.RotateElement(newDetail, axis, _configuration.RotateAngle, true);
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // The point advances even if this insertion failed, so later details
                            // keep their spacing.
                            insPointOrg = frameDatumPlane.OffsetPointOnLayerSurface(insPointOrg, placingVector, _configuration.DistanceSpacing, isStud);
                        }

                        // Frame data is stored back on the host after the loop, so the detail ids
                        // added in OnDetailCreated are saved with it.
                        wallFrame.PersistOn(frameHostWall, wallFrame.LayerInfo.MainLayer);
                    }
                }
                // Holes are cut in the member for every detail placed in this pass. Marks and
                // parameters from the member are then applied, and failures there are ignored.
                inserteds.ForEach(x => DetailsUpdaterBase.CutHole(_doc, stud, x));
                if (inserteds.Count > 0)
                {
                    try
                    {
                        var mark = FrameMarker.GetFrameMarker(wallFrame, frameHost);
                        inserteds.ForEach(x => mark.SetFramingMark(x, Classes.Mark.StudType.DetailsOnVerticalFace));
                        inserteds.ForEach(x => ParameterCopier.CopyParametersFromConnectsToInsertedElement(stud, x, GroupTypeId.AdskModelProperties, true, true));
                    }
                    catch { }
                }

                _doc.RefreshActiveView();
            }
            catch { }
        }

        /// <summary>
        /// Projects the insert point onto each candidate face in that face's local coordinates and
        /// drops faces it cannot project onto. The projections go back to model coordinates, are
        /// ordered along the search direction and the last one wins. Example: with direction +X and
        /// projections at x = 0 and x = 5, the face at x = 5 is returned. If nothing projects or an
        /// error occurs, the fallback face is returned.
        /// </summary>
        protected LanmeNo.Geometry.FaceAndTransfom GetMostDistantFaceToInsert(List<LanmeNo.Geometry.FaceAndTransfom> facesByFacing, XYZ insertPointOrg, XYZ searchDirection, LanmeNo.Geometry.FaceAndTransfom fallbackDefaultFace)
        {
            try
            {
                var cls = facesByFacing
                    .Select(face =>
                    {
                        return new { Projected = ProjectionUtils.GetPointProjected(face.Face, face.T.Inverse.OfPoint(insertPointOrg)), Face = face };
                    })
                    .Where(x => x.Projected != null)
                    .Select(face => new { Projected = face.Face.T.OfPoint(face.Projected), Face = face.Face })
                    .ToList().OrderBy(x => x.Projected, new XYZ_ByDirectionComparer(searchDirection))
                    .ToList().LastOrDefault();

                if (cls != null)
                    return cls.Face;
            }
            catch { }

            return fallbackDefaultFace;
        }


        /// <summary>
        /// When nested parts are allowed, only their planar faces matching the direction are kept.
        /// With allowAlways the member's own biggest faces are added to these. Otherwise only the
        /// member's own biggest faces are returned.
        /// </summary>
        protected List<LanmeNo.Geometry.FaceAndTransfom> GetBiggestFaceByDirectionIncludedNested(FamilyInstance stud, XYZ searchDirection, Predicate<Element> isElementStud, bool allowAlways = false)
        {
            var opt = new Options() { ComputeReferences = true };
            var faces = new List<LanmeNo.Geometry.FaceAndTransfom>();

            // Only flattens out any nested elements.
            if (IsNestedElementsAllowed(stud, isElementStud) || allowAlways)
            {
                var nestedElements = new List<Element>();
                stud.GetAllSubcomonents(ref nestedElements);

                if (nestedElements.Any())
                {
                    var nestedPlanarFaces = nestedElements    // <--- Starting from child element ids.
                        .SelectMany(nestedElement => nestedElement.GetFacesAll(opt, true))    // <--- Get faces from all child elements.
                        .Where(faceAndTransfom => faceAndTransfom.Face is PlanarFace)    // <--- Keep only Planar Faces
                        .ToList();

                    // Later steps call T.Inverse and T.OfPoint on every face, which requires a
                    // transform on each one.
                    nestedPlanarFaces    // <--- We cannot keep any null, so lets set Identity whereever its required
                        .Where(x => x.T == null)
                        .ForEachExt(x => x.T = Transform.Identity);

                    var withParticularDirection = FaceUtils.FindPlannarFacesByDirection(searchDirection, nestedPlanarFaces);

                    faces.AddRange(withParticularDirection);
                }

                if (allowAlways)
                {
                    faces.AddRange(FaceUtils.GetBiggestFacesAndTransformByDirection(stud, searchDirection));
                }
            }
            else
            {
                faces = FaceUtils.GetBiggestFacesAndTransformByDirection(stud, searchDirection);
            }

            return faces;
        }

        /// <summary>
        /// An element that the predicate marks as a stud uses the stud setting for nested parts;
        /// any other element uses the plate setting.
        /// </summary>
        private bool IsNestedElementsAllowed(FamilyInstance element, Predicate<Element> isElementStud)
        {
            if (isElementStud.Invoke(element))
            {
                return _configuration.AddDetailsIfStudsAreNested;
            }
            else
            {
                return _configuration.AddDetailsIfPlatesAreNested;
            }
        }

        /// <summary>
        /// Virtual so subclasses can record created details differently. With no manager or list
        /// present, nothing is recorded.
        /// </summary>
        protected virtual void OnDetailCreated(TotalFrame frame, FamilyInstance newDetails)
        {
            frame.AdditionalElementsManager?.DetailsOnVericalFace?.Add(newDetails.UniqueId);
        }

        /// <summary>
        /// Looks up the symbol by the id stored in the configuration; an element that is not a
        /// FamilySymbol yields null.
        /// </summary>
        private FamilySymbol GetDetailSymbol()
        {
            return CollectorUtils.GetElement(_doc, _configuration.RP.ValueString) as FamilySymbol;
        }

        /// <summary>
        /// Starts from the member's facing orientation. For plates in wall frames, the facing is
        /// negated when it points the same way as bottom-to-top and Bottom is chosen, or when it
        /// does not and Top is chosen. This makes the search point down for Bottom and up for Top.
        /// Example: facing down with Top chosen gives up. For other host types, only Bottom
        /// negates. The flange options then override with the frame normal or its negation.
        /// </summary>
        protected XYZ GetSearchDirection(FamilyInstance stud, bool isPlate, FrameVectors frameVectors)
        {
            var facingHost = stud.GetFacingOrientation();

            XYZ searchDirection = facingHost;

            if (isPlate)
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                {
                    searchDirection = facingHost;
                    if (facingHost.IsVectorPointingToSide(frameVectors.BottomToTop, 0))
                    {
                        if (_configuration.DefaultPlateSide == InsertLocation.Bottom)
                        {
                            searchDirection = facingHost.Negate();
                        }
                    }
                    else if (_configuration.DefaultPlateSide == InsertLocation.Top)
                    {
                        searchDirection = facingHost.Negate();
                    }
                }
                else
                {
                    searchDirection = facingHost;
                    if (_configuration.DefaultPlateSide == InsertLocation.Bottom)
                    {
                        searchDirection = facingHost.Negate();
                    }
                }

                if (_configuration.DefaultPlateSide == InsertLocation.ExternalFlangeFace)
                {
                    searchDirection = frameVectors.Normal;
                }

                if (_configuration.DefaultPlateSide == InsertLocation.InternalFlangeFace)
                {
                    searchDirection = frameVectors.Normal.Negate();
                }
            }
            else
            {
                // For studs, each option replaces the facing direction: left negates it, the
                // flange options use the frame normal, and the frame options use the left-to-right
                // vector. Any other value keeps the facing direction.
                if (_configuration.DefaultStudSide == OffsetFromType.FromLeft)
                    searchDirection = facingHost.Negate();

                if (_configuration.DefaultStudSide == OffsetFromType.FromExternalFlange)
                    searchDirection = frameVectors.Normal;

                if (_configuration.DefaultStudSide == OffsetFromType.FromInternalFlange)
                    searchDirection = frameVectors.Normal.Negate();

                if (_configuration.DefaultStudSide == OffsetFromType.FromFrameLeft)
                    searchDirection = frameVectors.LeftToRight;

                if (_configuration.DefaultStudSide == OffsetFromType.FromFrameRight)
                    searchDirection = frameVectors.LeftToRight.Negate();
            }

            return searchDirection;
        }

        /// <summary>
        /// Gets the initial zero point.
        /// </summary>
        /// <param name="placingVector">The placing vector.</param>
        /// <param name="stud">The stud.</param>
        /// <param name="pickedPoint">The picked point.</param>
        /// <param name="originPointType">Type of the origin point.</param>
        /// <returns>
        /// Point
        /// </returns>
        protected XYZ GetInitialZeroPointAndPlacingVector(out XYZ placingVector, FamilyInstance stud, XYZ pickedPoint, OriginPointType originPointType)
        {
            var curve = stud.GetLocationCurveCurve();
            // Example: for a curve from A to B the default gives zero point A with the vector A to
            // B. An on-end origin gives B with the vector B to A. The closer-to-picked rule also
            // switches to B when B is nearer the picked point.
            placingVector = VectorUtils.GetVectorOfCurve(curve);
            var zeroPoint = CurveUtils.GetEndPoint(curve, 0);
            if (originPointType.IsOnEnd())
            {
                placingVector = placingVector.Negate();
                zeroPoint = CurveUtils.GetEndPoint(curve, 1);
            }
            if (originPointType == OriginPointType.StartEndPointCloserToPickedPoint)
                if (pickedPoint != null)
                    if (curve.GetEndPoint(1).GetDistance(pickedPoint) < curve.GetEndPoint(0).GetDistance(pickedPoint))
                    {
                        placingVector = placingVector.Negate();
                        zeroPoint = CurveUtils.GetEndPoint(curve, 1);
                    }

            return zeroPoint;
        }

        /// <summary>
        /// Recalculates the zero point.
        /// </summary>
        /// <param name="frameDatumPlane">The frame datum plane.</param>
        /// <param name="zeroPoint">The zero point.</param>
        /// <param name="isStud">if set to <c>true</c> [is stud].</param>
        /// <param name="face">The face.</param>
        /// <param name="hostCurve">The host curve.</param>
        /// <param name="placingVector">The placing vector.</param>
        /// <returns></returns>
        protected XYZ RecalculateZeroPoint(FrameDatumPlane frameDatumPlane, XYZ zeroPoint, bool isStud, PlanarFace face, Curve hostCurve, XYZ placingVector)
        {
            try
            {
                // Only for origin types on a face point. The member's curve is projected onto the
                // face plane and extended without bounds, then intersected with the face edges.
                // The hits are sorted along the placing vector and the first one is taken, which
                // is the edge hit nearest the start side. With no hits or on error, the incoming
                // point is returned.
                if (_configuration.DefaultOriginPointType.IsOnPointOnFace())
                {
                    var plane = face.GetPlane();
                    var curve = CurveUtils.MakeUnbound(hostCurve.CurveProjectionOnPlane(plane));
                    var intersections = face.GetIntersectionsWtihFaceEdges(curve);

                    if (intersections.Any())
                    {
                        var comparer = new XYZ_ByDirectionComparer(placingVector);
                        intersections.Sort(comparer);
                        return intersections.First();
                    }
                }
            }
            catch { }

            return zeroPoint;
        }

        /// <summary>
        /// Calculates final zero point based on a single vertical intersecting line
        /// </summary>
        /// <param name="zeroPoint"></param>
        /// <param name="selectedStud"></param>
        /// <returns></returns>
        protected XYZ RecalculateZeroPointFromVirtualIntersectionIfNeeded(XYZ zeroPoint, FamilyInstance selectedStud, out bool secondElementWasSelected)
        {
            secondElementWasSelected = false;

            // When enabled, this prompts the user to pick an element. Its virtual intersection
            // with the member's location line becomes the zero point, and the flag tells the
            // caller to offer another pick.
            if (_configuration.CalculateOffsetFromAnotherPickedElement)
            {
                var studLine = selectedStud.GetLocationCurveLine();
                var elementVirtuallyIntersectingStudLocationLine = GetVirtualIntersectionPoint(selectedStud, studLine);

                if (elementVirtuallyIntersectingStudLocationLine != null)
                {
                    secondElementWasSelected = true;
                    return elementVirtuallyIntersectingStudLocationLine;
                }
            }

            return zeroPoint;
        }

        private XYZ GetVirtualIntersectionPoint(FamilyInstance selectedStud, Line studLine)
        {
            var elementVirtuallyIntersectingStud = SelectElementVirtuallyIntersectingStud(selectedStud);

            if (elementVirtuallyIntersectingStud != null)
                return LineBasedElementVirtuallyIntersectingLine.GetVirtualIntersectionOnLine(elementVirtuallyIntersectingStud, studLine);

            return null;
        }

        /// <summary>
        /// The selection filter is built from the member's location line, so only elements it
        /// accepts against that line can be picked.
        /// </summary>
        private Element SelectElementVirtuallyIntersectingStud(FamilyInstance selectedStud)
        {
            return SelectionUtils
                .PromptUserToSelectInModel(
                new UIDocument(_doc),
                ObjectType.Element,
                new LineBasedElementVirtuallyIntersectingLine(selectedStud.GetLocationCurveLine()), FramingLocalizationUtils.GetString("messageSelectSecondElement"), true);
        }

        /// <summary>
        /// Arc hosts get a datum plane built from the arc. Other hosts get a plane with the frame
        /// normal through the given zero point, so the plane depends on that point.
        /// </summary>
        public static FrameDatumPlane GetFrameDatumPlane(FramingHost frameHost, XYZ zeroPoint)
        {
            FrameDatumPlane frameDatumPlane = null;
            Curve hostCurve = ((Element)frameHost.ParentHost).GetLocationCurveCurve();
            if (hostCurve is Arc)
            {
                frameDatumPlane = FrameDatumPlane.GetArcFrameDatumPlane(hostCurve as Arc, frameHost);
            }
            else
            {
                frameDatumPlane = new FrameDatumPlane(frameHost, frameHost.Fv.Normal.NewPlane(zeroPoint));
            }

            return frameDatumPlane;
        }
    }
}
