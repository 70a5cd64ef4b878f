/*
 * Brings the uncut bottom plate segments of a needed profile into line with a current profile,
 * then reconciles them with the uncut segments that current already holds. UpdateUnCutNodes
 * handles each needed uncut segment in turn. It gathers the current segments whose lines overlap
 * it and takes node UIDs, length and pitch from them. It also copies start and end settings from
 * the segment nearest each end. UpdateUnCutSegments runs last and decides which existing segments
 * lose their beams and which hand their curve over. Each step sits in its own try block, so a
 * failed step is skipped and the remaining fields and segments are still processed.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class UncutPlateUpdater
    {
        private readonly Document _doc;
        /// <summary>
        /// _fv.LeftToRight gives the normal of the planes used to pick the segment nearest each end
        /// of an uncut line.
        /// </summary>
        private readonly FrameVectorBase _fv;
        /// <summary>
        /// When false, UpdateUnCutSegments removes the beams of every existing uncut segment,
        /// matched or not. When true, only unmatched segments lose their beams, or all of them when
        /// there are no needed uncut segments.
        /// </summary>
        private readonly bool _isUncutByOpeningPlate;

        public UncutPlateUpdater(Document doc, FrameVectorBase fv, bool isUncutByOpeningPlate)
        {
            _doc = doc;
            _fv = fv;
            _isUncutByOpeningPlate = isUncutByOpeningPlate;
        }

        /// <summary>
        /// needed is changed in place, while current is only read until its uncut segments go to
        /// UpdateUnCutSegments. With updateNeededUncutProfileNodesByCurrent false, every needed
        /// uncut segment is tied to the first and last node of the needed profile instead of to
        /// nodes resolved from current.
        /// </summary>
        public void UpdateUnCutNodes(BottomProfileModel needed, BottomProfileModel current,
           bool updateNeededUncutProfileNodesByCurrent = true)
        {
            try
            {
                var neededUncut = needed.GetBottomPlateUnCutSegments();

                foreach (var uncutToUpdate in neededUncut)
                {
                    var uncutLine = uncutToUpdate.ProfileCurve?.GetLine();
                    if (uncutLine == null)
                    {
                        continue;
                    }

                    var nodesToChen = new System.Collections.Generic.List<ProfileSegment>();

                    try
                    {
                        // A current segment is taken only when comparing its line with the uncut
                        // line gives Overlap, so other comparison results, such as a single
                        // crossing point, leave it out.
                        nodesToChen.AddRange(current.LeftSegmentGroup.Segments.FindAll(x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Overlap)
                            .ToList());
                    }
                    catch
                    {
                    }
                    try
                    {
                        var res = current.RightSegmentGroup.Segments.FindAll(x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Overlap).ToList();
                        // The right group is reversed and appended, so nodesToChen holds
                        // left-group segments first. Index 0, which supplies the pitch below, is
                        // therefore a left-group segment whenever one overlaps.
                        res.Reverse();
                        nodesToChen.AddRange(res);
                    }
                    catch
                    {
                    }

                    if (updateNeededUncutProfileNodesByCurrent)
                    {
                        try
                        {
                            // A UID is resolved only when it is set and still exists among the
                            // current profile nodes; otherwise the segment keeps its LeftNodeUID
                            // as it was.
                            if (!string.IsNullOrWhiteSpace(uncutToUpdate.LeftNodeUID) && current.ProfileNodes.Any(x => x.UID == uncutToUpdate.LeftNodeUID))
                            {
                                ProfileModelCalculatorBase.SetUncutLeftProfileNode(uncutToUpdate, nodesToChen, current.ProfileNodes);
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(uncutToUpdate.RightNodeUID) && current.ProfileNodes.Any(x => x.UID == uncutToUpdate.RightNodeUID))
                            {
                                ProfileModelCalculatorBase.SetUncutRightProfileNode(uncutToUpdate, nodesToChen, current.ProfileNodes);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // First and Last throw on a profile without nodes, and the catch then
                            // leaves the old UID in place.
                            uncutToUpdate.LeftNodeUID = needed.ProfileNodes.First().UID;
                        }
                        catch
                        {
                        }
                        try
                        {
                            uncutToUpdate.RightNodeUID = needed.ProfileNodes.Last().UID;
                        }
                        catch
                        {
                        }
                    }
                    // Length always follows the needed uncut line itself, while pitch comes from
                    // the first overlapping current segment and stays unchanged when nothing
                    // overlaps.
                    uncutToUpdate.Length = uncutLine.ApproximateLength;
                    if (nodesToChen.Any())
                    {
                        uncutToUpdate.Pitch = nodesToChen[0].Pitch;
                        uncutToUpdate.PitchOnZPlane = nodesToChen[0].PitchOnZPlane;
                    }

                    try
                    {
                        // The plane passes through end point 0 with LeftToRight as its normal and
                        // selects the segment nearest the left end. When overlapping current
                        // segments exist, they replace the needed profile's groups as candidates,
                        // so start settings follow the current geometry.
                        var planeLeft = PlaneUtils.NewPlane(_fv.LeftToRight, CurveUtils.GetEndPoint(uncutLine, 0));
                        var segmentToCheck = ProfileSegmentUtils.GetSegmentClosestToPlane(planeLeft, needed.LeftSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                        if (nodesToChen.Any())
                        {
                            segmentToCheck = ProfileSegmentUtils.GetSegmentClosestToPlane(planeLeft, nodesToChen, new System.Collections.Generic.List<ProfileSegment>());
                        }

                        if (segmentToCheck != null)
                        {
                            uncutToUpdate.IsEndLeft = segmentToCheck.IsEndLeft;
                            uncutToUpdate.IsTConnectionStart = segmentToCheck.IsTConnectionStart;
                            uncutToUpdate.LengthenAnalyticalLines0 = segmentToCheck.LengthenAnalyticalLines0;                            
                            uncutToUpdate.VJoinData.SetStart(segmentToCheck.VJoinData.Start);                            
                            uncutToUpdate.SlopeP0 = segmentToCheck.SlopeP0;
                            uncutToUpdate.SlopeP0onZPlane = segmentToCheck.SlopeP0onZPlane;
                            uncutToUpdate.StartFlange = segmentToCheck.StartFlange;
                            uncutToUpdate.StartFlangeType = segmentToCheck.StartFlangeType;
                            uncutToUpdate.StartIsCuttedFlange = segmentToCheck.StartIsCuttedFlange;
                            uncutToUpdate.StartEndAngle = segmentToCheck.StartEndAngle;
                            uncutToUpdate.StartIsCuttedByOpening = segmentToCheck.StartIsCuttedByOpening;
                            uncutToUpdate.JoinsToOnStart = segmentToCheck.JoinsToOnStart;

                            // The new dictionary holds the same entries, so adding or removing
                            // keys on either side does not affect the other. Settings, by
                            // contrast, is assigned directly.
                            if (segmentToCheck.AdditionalSettings != null)
                            {
                                try
                                {
                                    uncutToUpdate.AdditionalSettings =
                                        new System.Collections.Generic.Dictionary<string, object>(segmentToCheck.AdditionalSettings);
                                }
                                catch
                                {
                                }
                            }

                            uncutToUpdate.Settings = segmentToCheck.Settings;
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The right end mirrors the left: the normal is negated and the plane
                        // passes through end point 1. Only end-side fields are copied here, so
                        // AdditionalSettings and Settings come from the start-side segment alone.
                        var planeRight = PlaneUtils.NewPlane(_fv.LeftToRight.Negate(), CurveUtils.GetEndPoint(uncutLine, 1));
                        var segmentToCheck = ProfileSegmentUtils.GetSegmentClosestToPlane(planeRight, needed.LeftSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                        if (nodesToChen.Any())
                        {
                            segmentToCheck = ProfileSegmentUtils.GetSegmentClosestToPlane(planeRight, nodesToChen, new System.Collections.Generic.List<ProfileSegment>());
                        }

                        if (segmentToCheck != null)
                        {
                            uncutToUpdate.IsEndRight = segmentToCheck.IsEndRight;
                            uncutToUpdate.IsTConnectionEnd = segmentToCheck.IsTConnectionEnd;
                            uncutToUpdate.LengthenAnalyticalLines1 = segmentToCheck.LengthenAnalyticalLines1;                            
                            uncutToUpdate.VJoinData.SetEnd(segmentToCheck.VJoinData.End);                            
                            uncutToUpdate.SlopeP1 = segmentToCheck.SlopeP1;
                            uncutToUpdate.SlopeP1onZPlane = segmentToCheck.SlopeP1onZPlane;
                            uncutToUpdate.EndFlange = segmentToCheck.EndFlange;
                            uncutToUpdate.EndFlangeType = segmentToCheck.EndFlangeType;
                            uncutToUpdate.EndIsCuttedByFlange = segmentToCheck.EndIsCuttedByFlange;
                            uncutToUpdate.EndIsCuttedByOpening = segmentToCheck.EndIsCuttedByOpening;
                            uncutToUpdate.JoinsToOnEnd = segmentToCheck.JoinsToOnEnd;
                        }
                    }
                    catch
                    {
                    }
                }

                // Reconciliation runs once, after all needed segments are updated, with current's
                // uncut segments as the existing ones.
                var curUncutSegments = current.GetBottomPlateUnCutSegments();

                UpdateUnCutSegments(curUncutSegments, neededUncut);
            }
            catch
            {
            }
        }

        /// <summary>
        /// existingUncutSegments come from current; uncutSegments are the needed ones and may
        /// receive curves from matching existing segments.
        /// </summary>
        private void UpdateUnCutSegments(System.Collections.Generic.List<ProfileSegment> existingUncutSegments,
            System.Collections.Generic.List<ProfileSegment> uncutSegments)
        {
            try
            {
                if (existingUncutSegments != null && existingUncutSegments.Count > 0)
                {
                    if (uncutSegments == null || uncutSegments.Count == 0)
                    {
                        try
                        {
                            existingUncutSegments.ForEach(x => { x.RemoveAllBeams(_doc); });
                        }
                        catch
                        {
                        }
                    }

                    // Outside opening-plate mode every existing segment loses its beams here, so
                    // the later removal of unmatched segments only changes anything when
                    // _isUncutByOpeningPlate is true.
                    if (!_isUncutByOpeningPlate)
                    {
                        try
                        {
                            existingUncutSegments.ForEach(x => { x.RemoveAllBeams(_doc); });
                        }
                        catch
                        {
                        }
                    }

                    var notEqualSegments = new System.Collections.Generic.List<BottomProfileSegment>();

                    foreach (BottomProfileSegment existingUncutSegment in existingUncutSegments)
                    {
                        try
                        {
                            // A needed segment matches when its curve equals the existing curve,
                            // and it then takes over the existing ProfileCurve object. Example:
                            // existing curves A and B and needed curves A and C hand A over and
                            // put B into notEqualSegments.
                            var uncut = uncutSegments.Find(x =>
                                                  x.ProfileCurve != null &&
                                                  x.ProfileCurve.IsEqualCurves(existingUncutSegment.ProfileCurve.GetCurve()));

                            if (uncut != null)
                            {
                                uncut.ProfileCurve = existingUncutSegment.ProfileCurve;
                            }
                            else
                            {
                                notEqualSegments.Add(existingUncutSegment);
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (notEqualSegments.Count > 0)
                    {
                        try
                        {
                            // Existing segments with no matching needed curve lose their beams.
                            notEqualSegments.ForEach(x => { x.RemoveAllBeams(_doc); });
                        }
                        catch
                        {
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
