/*
 * Turns external line-based elements into horizontal additional elements of a frame by hooking
 * into the frame update. Add stores the elements, registers AddExternalElementsAsAdditonalSpliting
 * as the updater's before-horizontal-additional callback and runs the update on the host's first
 * frame. For each element, the callback projects its location line onto the frame plane and finds
 * the vertical segments that the line crosses. It then builds an AdditionalElementCreateData whose
 * start and end segments are the crossings nearest the line's ends. Errors inside the callback are
 * caught and recorded in _hasFailures, which Add turns into a Failed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Ac.Mui;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using CsvHelper;
using Line = Autodesk.Revit.DB.Line;
using XYZ = Autodesk.Revit.DB.XYZ;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.MultiHostCutBeamsService;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal

{
    public class AddExternalElemetsAsHorAdditional
    {
        private readonly WallAndFrames _hostAndFrame;
        /// <summary> Внешние элементы </summary>
        private IEnumerable<Element> _externalElements;
        /// <summary>
        /// When false, the created noggings do not rotate by slope; the value is also stored on
        /// each element as SplitCrossedStudsVertically.
        /// </summary>
        private readonly bool _vertically;
        /// <summary>
        /// Reset at each Add and set by the callback when the segment fetch or any single element
        /// throws.
        /// </summary>
        private bool _hasFailures;

        public AddExternalElemetsAsHorAdditional(WallAndFrames hostAndFrame, bool vertically)
        {
            _vertically = vertically;
            _hostAndFrame = hostAndFrame;
        }

        public Result Add(IEnumerable<Element> externalElements)
        {
            // The elements are kept in a field because the callback registered below receives only
            // the framing manager.
            _externalElements = externalElements;
            _hasFailures = false;

            // Only the first frame of the host is processed.
            var frame = _hostAndFrame.Frames.FirstOrDefault();
            var frameUpdater = FramingUpdater.GetUpdaterForFrame(_hostAndFrame.FrameHost, frame);
            frameUpdater.SetBeforeHorizontalAdditionalCallback(AddExternalElementsAsAdditonalSpliting);
            // UpdateFrame returning true maps to Cancelled, and any other value maps to Succeeded.
            var updateResult = frameUpdater.UpdateFrame(frame, true, null, false, null, false) == true ? Result.Cancelled : Result.Succeeded;
            // A successful update still reports Failed when the callback recorded a failure, for
            // example when one of three elements threw while its data was being built; a Cancelled
            // update stays Cancelled.
            return _hasFailures && updateResult == Result.Succeeded ? Result.Failed : updateResult;
        }

        private void AddExternalElementsAsAdditonalSpliting(WallFramingManager frameManager)
        {
            try
            {
                // The vertical segments are fetched once per callback and shared by all external
                // elements.
                var segments = TotalFrameUtils.GetVerticalLinesAndBeams(frameManager.Frame, frameManager.FrameHost.Document, null, FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings(true), true);
                foreach (var externalElement in _externalElements)
                {
                    try
                    {
                        // Elements whose location gives no line are skipped without marking a
                        // failure.
                        var line = LocationUtils.GetLocationCurveLine(externalElement);
                        if (line != null)
                        {

                            // Wall frames project the line onto the datum plane directly, while
                            // other frames project it vertically onto the frame plane.
                            if (GLOBAL_STATE.IsWall())
                            {
                                line = frameManager.DatumPlane.LineProjectationOnPlane(line);
                            }
                            else
                            {
                                line = ProjectionUtils.LineProjectationOnPlaneVertically(frameManager.DatumPlane.FramePlane, line);
                            }

                            bool invert = false;
                            var startPoint = line.GetEndPoint(0);
                            var endPoint = line.GetEndPoint(1);
                            // The unbounded copy makes a segment count as crossed even when the
                            // element's own line ends before reaching it.
                            var lcUnbound = LanmeNo.Geometry.CurveUtils.MakeUnbound(line);

                            var intersectedSegments = segments
                                .Where(x => x.SegmentLine.IsCurvesIntersectingInAnyWay(lcUnbound));

                            // The segment nearest the start point and the one nearest the end
                            // point become the two ends; when only one segment is crossed, both
                            // ends are the same segment.
                            var segmentForCreateAdditional = intersectedSegments.OrderBy(x => x.SegmentLine.Distance(startPoint)).FirstOrDefault();
                            var lastsegmentForCreateAdditional = intersectedSegments.OrderBy(x => x.SegmentLine.Distance(endPoint)).FirstOrDefault();
                            if (segmentForCreateAdditional != null && lastsegmentForCreateAdditional != null)
                            {
                                // If the vector from the first segment's start to the last
                                // segment's start does not point the frame's left-to-right way,
                                // the ends are swapped, and invert records the swap for the offset
                                // calculation below.
                                if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(segmentForCreateAdditional.SegmentLine.GetEndPoint(0), lastsegmentForCreateAdditional.SegmentLine.GetEndPoint(0)), frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight))
                                {
                                    SwapUtills.Swap(ref segmentForCreateAdditional, ref lastsegmentForCreateAdditional);
                                    invert = true;
                                }

                                // The additional element's bounded line runs between the two
                                // crossing points on the unbounded line, not between the element's
                                // own ends.
                                var firstPoint = segmentForCreateAdditional.SegmentLine.GetCurvesIntersectionPoint(lcUnbound);
                                var lastPoint = lastsegmentForCreateAdditional.SegmentLine.GetCurvesIntersectionPoint(lcUnbound);

                                var boundedLine = LineUtils.NewLineBound(firstPoint, lastPoint);
                                // When NewLineBound gives null, nothing is added for this element
                                // and no failure is recorded.
                                if (boundedLine != null)
                                {
                                    // The settings start from the frame's horizontal additional
                                    // settings and are then fixed for an externally placed member:
                                    // long bay, crossed studs split, zero offset and a single
                                    // element in a fresh group.
                                    var additionalElement = new AdditionalElementCreateData(frameManager.Frame.AdditionalElementsManager.AdditionalHorizontalElementSettings);
                                    additionalElement.AddType = AdditionalElementType.Horizontal;
                                    additionalElement.SplitCrossedStuds = true;
                                    additionalElement.NoggingSettings.Settings.BayType = NoggingBayType.Long;
                                    additionalElement.OffsetFromSelectedElement = 0;
                                    if (!_vertically)
                                    {
                                        additionalElement.NoggingSettings.Settings.RotateBySlope = false;
                                    }
                                    additionalElement.StartSegment = segmentForCreateAdditional;
                                    additionalElement.EndSegment = lastsegmentForCreateAdditional;
                                    // Each end segment records the position of its beam within the
                                    // segment, looked up by that beam's UID.
                                    additionalElement.StartSegment.BeamIndexInSegment = SearchInFrameUtils.GetBeamNumberInSegment(frameManager.Frame, additionalElement.StartSegment.SegmentBeamUID, frameManager.FrameHost.Document);
                                    additionalElement.EndSegment.BeamIndexInSegment = SearchInFrameUtils.GetBeamNumberInSegment(frameManager.Frame, additionalElement.EndSegment.SegmentBeamUID, frameManager.FrameHost.Document);
                                    additionalElement.Number = 1;
                                    additionalElement.GroupUid = Guid.NewGuid().ToString();
                                    additionalElement.NumberInGroup = 1;
                                    additionalElement.NoggingSettings.Settings.Array1.Number = additionalElement.Number;
                                    // The offset is recalculated from the projected line and then
                                    // copied to DistanceFromMeasureSegment, so the recalculation
                                    // has to run first.
                                    new AdditionalHorizontalPickElementRecalculateOffset(frameManager.Frame.CommonWallFrameInfo.FrameV, additionalElement, new UIDocument(frameManager.FrameHost.Document), frameManager.Frame)
                                        .RecalculateOffset(line);
                                    additionalElement.DistanceFromMeasureSegment = additionalElement.NoggingSettings.Settings.Array1.Offset;
                                    // The type comes from the external element, and the type info
                                    // is refreshed from the document only after TypeUID is set.
                                    var type = externalElement.GetObjectTypeAsElement();
                                    additionalElement.TypeUID = type.UniqueId;
                                    additionalElement.UpdateTypeInfo(frameManager.FrameHost.Document);
                                    additionalElement.Rotate180 = false;
                                    additionalElement.Rotate90 = false;
                                    additionalElement.UseCoreData = false;
                                    // The created segment follows the projected line, and its beam
                                    // list is replaced with a single beam that wraps the external
                                    // element itself.
                                    additionalElement.CreatedSegment = new FrameSegment(line);
                                    additionalElement.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                                    additionalElement.CreatedSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(externalElement, ""));
                                    frameManager.Frame.AdditionalElementsManager.Horizontal.Add(additionalElement);

                                    // The external element is passed to StudInfo.PersistOn
                                    // together with the frame host's unique ID.
                                    StudInfo.PersistOn(externalElement, frameManager.FrameHost.UniqueId, "");
                                    // Both original end points are projected onto the plane
                                    // through firstPoint with the frame normal, so the offsets
                                    // below are measured between points on that plane.
                                    startPoint = ProjectionUtils.PointProjectionOnPlane(frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, firstPoint, startPoint);
                                    endPoint = ProjectionUtils.PointProjectionOnPlane(frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, firstPoint, endPoint);
                                    // Each offset pairs a crossing point with the element's end on
                                    // the same side and measures it along the line direction
                                    // pointing outward from that end.
                                    var startOffset = PointUtils.GetDistanceInVerctorWithSign(firstPoint, startPoint, line.Direction.Negate());
                                    var endOffset = PointUtils.GetDistanceInVerctorWithSign(lastPoint, endPoint, line.Direction);
                                    // After a swap, firstPoint lies on the element's end side, so
                                    // the crossing points are paired with the ends the other way
                                    // round.
                                    if (invert)
                                    {
                                        startOffset = PointUtils.GetDistanceInVerctorWithSign(lastPoint, startPoint, line.Direction.Negate());
                                        endOffset = PointUtils.GetDistanceInVerctorWithSign(firstPoint, endPoint, line.Direction);
                                    }                                    
                                    additionalElement.StartOffset = startOffset;
                                    additionalElement.EndOffset = endOffset;
                                    // The cut manager in this namespace picks out elements whose
                                    // type reports IsExternal.
                                    additionalElement.HorizontalAdditionalElementType = AdditionalHorizontalElementType.AddedAsExternalElement;
                                    additionalElement.SplitCrossedStudsVertically = _vertically;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // A failure in one element only flags the run, and the loop carries on
                        // with the remaining elements.
                        _hasFailures = true;
                    }
                }
            }
            catch
            {
                // Covers the segment fetch and the enumeration itself; when either throws, no
                // further elements are processed.
                _hasFailures = true;
            }
        }

        /// <summary>
        /// Pushes the element's location curve onto the datum plane; the as-cast gives null when
        /// the result is not a Line.
        /// </summary>
        public static Line ProjectExternalAddinionalElementLineToFramePlane(Element externalBeam, WallFramingManager frameManager)
        {
            return frameManager.DatumPlane.PushCurveOnPlaneShaftLike(externalBeam.GetLocationCurveCurve()) as Line;
        }

    }
}
