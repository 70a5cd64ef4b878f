/*
 * Merges neighbouring panel outlines in repeated passes, then rebuilds the splitting curves
 * against the merged outlines. Merge stores its inputs in fields and runs the left-to-right and
 * bottom-to-top pass loops in the order the merge type asks for. It then joins the division
 * curves, matches them back to the originals, trims and deduplicates them. Each pass re-sorts the
 * shared _solidInfos list and records at most one fitting pair in a ProfilesToMerge. MergeSolids
 * then replaces that pair with one united outline, and the passes repeat until one reports false
 * or throws.
 */
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using Autodesk.Revit.Creation;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.Merge;

/// <summary>
/// Keeps the state of one Merge call in fields, so an instance must not run two Merge calls at
/// once. The public pass methods read _solidInfos, _frameVectors and the direction flags that Merge
/// sets.
/// </summary>
public class ProfileMerger
{
    private Part _sheetingPart;

    private FrameVectors _frameVectors;

    /// <summary>
    /// When true, the vertical pass sorts by the negated BottomToTop vector and tests the bottom
    /// checks instead of the top ones. _mergePartsRightToLeft does the same for the horizontal
    /// pass, with LeftToRight and the left-side checks.
    /// </summary>
    private bool _mergePartsTopToBottom;
    private bool _mergePartsRightToLeft;

    /// <summary>
    /// Thickness given to GetInflatedSolid for both outlines, so MergeSolids can unite them as
    /// solids.
    /// </summary>
    private readonly double _depth = 0.25;

    /// <summary>
    /// Working list of outlines. Merge first points it at the caller's list, but every pass
    /// reassigns it to a new sorted list. Merged outlines therefore end up only here, and the
    /// caller's list keeps its original entries.
    /// </summary>
    private List<ProfileInfo> _solidInfos = new List<ProfileInfo>();
    public ProfileMerger()  {}

    /// <summary>
    /// Returns the division curves rebuilt for the merged outlines: they are joined, matched back
    /// to their tagged originals, cut against the merged profiles and deduplicated.
    /// </summary>
    public List<SplittingCurve> Merge(Part sheetingPart, List<ProfileInfo> solidInfos, SheetDimensions sheetDimensions,
        FrameVectors frameVectors, PartMergeType mergeType, List<SplittingCurve> divisionCurves,
        bool includingPartsWithDifferentEdges, bool mergePartsTopToBottom = false, bool mergePartsRightToLeft = false)
    {
        _solidInfos = solidInfos;
        
        _sheetingPart = sheetingPart;
        
        _frameVectors = frameVectors;
        
        _mergePartsTopToBottom = mergePartsTopToBottom;
        
        _mergePartsRightToLeft = mergePartsRightToLeft;
        
        // Stays null when there are no division curves; then the non-mergible set is empty too,
        // and the method returns before the intersect manager would use the plane.
        Plane nonMergingPlane = null;

        if (divisionCurves.Any())
        {
            // The plane of the first division curve, built with the frame normal, is the common
            // plane for projecting the non-mergible curves and for the intersect manager.
            nonMergingPlane = PlaneUtils.GetCurvePlane(divisionCurves.FirstOrDefault().SplitCurve, _frameVectors.Normal);
        }

        // Only curves with these four tags are handed to the passes as non-mergible; division
        // curves with other tags are rebuilt later but are not passed into the merge checks.
        List<Curve> nonMergibleSplitCurves = divisionCurves
            .Where(x => x.Tag == "SplitOnOpeningSide" || x.Tag == "HorizontalSplittingThroughout"
                                                      || x.Tag == "SteepedTopRidge" || x.Tag == "SteepedBottomRidge")
            .Select(c => c.SplitCurve).ToList();

        if (nonMergibleSplitCurves.Any())
        {
            // Touching or crossing parallel pieces are joined first, so a blocking line made of
            // several segments becomes one curve before projection.
            nonMergibleSplitCurves =
                nonMergibleSplitCurves.ConnectAllConnectedOrIntersectedParallelCurves(null, _frameVectors.Normal);

            nonMergibleSplitCurves = ProjectionUtils.CurvesProjectionOnPlane(nonMergingPlane, nonMergibleSplitCurves);
        }

        DrawUtils.LoadDocument(_sheetingPart.Document);
        
        // The order matters because the second pass starts from the outlines the first produced.
        // Horizontal-then-vertical can therefore give different pieces than
        // vertical-then-horizontal. A merge type not listed here leaves the outlines unmerged.
        if (mergeType == PartMergeType.HorizontalFirstVerticalSecond)
        {
            MergePartsLeftToRightNRounds(solidInfos, sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges);
            
            MergePartsBottomToTopNRounds(solidInfos, sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges);
            
        }
        else if (mergeType == PartMergeType.VerticalFirstHorizontalSecond)
        {
            MergePartsBottomToTopNRounds(solidInfos, sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges);
            
            MergePartsLeftToRightNRounds(solidInfos, sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges);
        }
        else if (mergeType == PartMergeType.VerticallyOnly)
        {
            MergePartsBottomToTopNRounds(solidInfos, sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges);
        }
        else if (mergeType == PartMergeType.HorizontallyOnly)
        {
            MergePartsLeftToRightNRounds(solidInfos, sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges);
        }

        // With no division curves the merge still runs, but there is nothing to rebuild, so an
        // empty list is returned.
        if (!divisionCurves.Any())
        {
            return new List<SplittingCurve>();
        }
            
        // Profiles are taken from _solidInfos after the passes, so they describe the merged
        // outlines, not the ones passed in.
        List<ProfileCurveModel> profiles = new List<ProfileCurveModel>();

        foreach (var profileInfo in _solidInfos)
        {
            profiles.Add(profileInfo.Profile);
        }

        List<Curve> splittingCurves = new List<Curve>();

        divisionCurves.ForEach(x => splittingCurves.Add(x.SplitCurve));

        // All division curves, tagged or not, are joined again here, separately from the earlier
        // non-mergible set.
        splittingCurves = splittingCurves.ConnectAllConnectedOrIntersectedParallelCurves(null, _frameVectors.Normal);

        List<SplittingCurve> result = new List<SplittingCurve>();

        // Each joined curve is matched to every original division curve whose start point equals
        // either of its ends and whose end point lies on it. Example: segments 0→1 and 1→2 join into 0→2. The first segment's
        // start 0 matches, so it takes 0→2 and keeps its tag; the second's start 1 matches neither
        // end. A joined curve with no match becomes an untagged SplittingCurve.
        foreach (var splittingCurve in splittingCurves)
        {
            bool found = false;

            foreach (var divisionCurve in divisionCurves)
            {
                if ((PointUtils.IsTwoPointsEqual((divisionCurve.SplitCurve as Line).GetEndPoint(0), splittingCurve.GetEndPoint(0))
                    || PointUtils.IsTwoPointsEqual((divisionCurve.SplitCurve as Line).GetEndPoint(0),
                        splittingCurve.GetEndPoint(1)))
                    && PointUtils.IsTwoPointsEqual(splittingCurve.Project(divisionCurve.SplitCurve.GetEndPoint(1)).XYZPoint,
                        divisionCurve.SplitCurve.GetEndPoint(1)))
                {
                    // The original SplittingCurve object is changed in place. If several joined
                    // curves match it, result holds the same object more than once, with the last
                    // joined geometry; RemoveEqualSplittingCurves drops the repeats.
                    divisionCurve.SplitCurve = splittingCurve;
                    result.Add(divisionCurve);
                    found = true;
                }
            }

            if (!found)
            {
                result.Add(new SplittingCurve(splittingCurve, "", false, false, null));
            }
        }
        
        // Cuts each rebuilt curve against the merged profiles in nonMergingPlane; one division can
        // come back as several pieces, hence AddRange.
        SplittingCurvesIntersectManager splittingCurvesIntersectManager = new SplittingCurvesIntersectManager(profiles, nonMergingPlane);

        List<SplittingCurve> finalList = new List<SplittingCurve>();
        
        foreach (var division in result)
        { 
            finalList.AddRange(splittingCurvesIntersectManager.IntersectDivisionCurves(division));
        }

        finalList = RemoveEqualSplittingCurves(finalList);

        return finalList;
    }

    /// <summary>
    /// Keeps the first of each set of geometrically equal curves, comparing in either direction, so
    /// the survivor carries the first one's tag and flags. The comparison list is rebuilt for every
    /// candidate, which makes the cost quadratic in the number of curves.
    /// </summary>
    private List<SplittingCurve> RemoveEqualSplittingCurves(List<SplittingCurve> splittingCurves)
    {
        List<SplittingCurve> result = new List<SplittingCurve>();
        
        foreach (var curve in splittingCurves)
        {
            List<Curve> resultCurves = new List<Curve>();
            result.ForEach(x => resultCurves.Add(x.SplitCurve));

            if (!curve.SplitCurve.IsCurvesEqualAnyDirection(resultCurves))
            {
                result.Add(curve);
            }
        }

        return result;
    }

    /// <summary>
    /// Runs vertical passes until one reports no merge. Each pass merges at most one pair, so n
    /// merges take n + 1 passes. An exception ends the loop silently and leaves the merges already
    /// applied in place.
    /// </summary>
    public void MergePartsBottomToTopNRounds(List<ProfileInfo> sheetingPart, SheetDimensions sheetDimensions,
        FrameVectors frameVectors, List<Curve> nonMergibleSplitCurves, bool includingPartsWithDifferentEdges)
    {
        bool mergeHappened = true;

        try
        {
            while (mergeHappened == true)
            {
                mergeHappened = MergePartsBottomToTop(sheetDimensions, frameVectors, nonMergibleSplitCurves,
                    includingPartsWithDifferentEdges);
            }
        }
        catch
        {
            // ignored
        }
    }

    public bool MergePartsBottomToTop(SheetDimensions sheetDimensions, FrameVectors frameVectors,
        List<Curve> nonMergibleSplitCurves, bool includingPartsWithDifferentEdges)
    {
        ProfilesToMerge merge = new ProfilesToMerge();

        bool mergeHappened = false;

        try
        {
            _frameVectors = frameVectors;

            // Profiles are ordered by the start point of their first bottom curve, using a
            // comparer built on BottomToTop, which is negated when merging top to bottom.
            XYZ_ByDirectionComparer comparer = _mergePartsTopToBottom ? new XYZ_ByDirectionComparer(frameVectors.BottomToTop.Negate()) : new XYZ_ByDirectionComparer(frameVectors.BottomToTop);
            
            _solidInfos = _solidInfos.OrderBy(x => x.Profile.BottomCurves.First().GetEndPoint(0), comparer).ToList();

            for (int i = 0; i < _solidInfos.Count - 1; i++)
            {
                ProfileInfo current = _solidInfos[i];

                // Both settings are stored on current before its CanMerge methods are called
                // below.
                current.NonMergibleSplitCurves = nonMergibleSplitCurves;

                current.IncludingPartsWithDifferentEdges = includingPartsWithDifferentEdges;

                if (!merge.IsAlreadyInMerge(current.Id))
                {
                    for (int k = i + 1; k < _solidInfos.Count; k++)
                    {
                        ProfileInfo next = _solidInfos[k];

                        if (!merge.IsAlreadyInMerge(next.Id))
                        {

                            // The ternary binds looser than ||, so each branch tests the regular
                            // check or its second-round variant for the chosen direction.
                            if (_mergePartsTopToBottom ? (current.CanMergePartOnBottom(next) || current.CanMergePartOnBottomSecondRound(next)) : current.CanMergePartOnTop(next) || current.CanMergePartOnTopSecondRound(next))
                            {
                                // The combined points of both outlines must fit one sheet. Two
                                // panels 1 wide and 2 high, stacked, span 4 along BottomToTop and
                                // 1 along LeftToRight, and AllowsDimensions(4, 1) decides.
                                List<XYZ> points = new List<XYZ>();

                                points.AddRange(current.Profile.AllCurves.GetAllPointsOfCurves(true));
                                points.AddRange(next.Profile.AllCurves.GetAllPointsOfCurves(true));

                                double dimensionOne = PointUtils.GetDimensionInVector(points, _frameVectors.BottomToTop);

                                double dimensionTwo = PointUtils.GetDimensionInVector(points, _frameVectors.LeftToRight);

                                if (sheetDimensions.AllowsDimensions(dimensionOne, dimensionTwo))
                                {
                                    // Only the first fitting pair is recorded. The break here and
                                    // the one below end the pass, so MergeSolids applies the pair
                                    // before the list is re-sorted in the next round.
                                    merge.MergeSolids(current.Id, next.Id);

                                    mergeHappened = true;

                                    break;
                                }
                            }
                        }
                    }

                    if (mergeHappened)
                    {
                        break;
                    }
                }
            }

        }
        catch
        {
            // ignored
        }

        // MergeSolids runs even after an exception and applies any pair already recorded; its
        // result decides whether another round follows.
        return MergeSolids(merge);
    }

    /// <summary>
    /// Same loop as the vertical one, with the pass call itself as the loop condition.
    /// </summary>
    public void MergePartsLeftToRightNRounds(List<ProfileInfo> solidInfos, SheetDimensions sheetDimensions,
        FrameVectors frameVectors, List<Curve> nonMergibleSplitCurves, bool includingPartsWithDifferentEdges)
    {
        try
        {
            while (MergePartsLeftToRight(solidInfos, sheetDimensions, frameVectors,
                       nonMergibleSplitCurves, includingPartsWithDifferentEdges))
            {
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Mirror of MergePartsBottomToTop along LeftToRight, with the same size test. It has no try
    /// block, so an exception reaches MergePartsLeftToRightNRounds and ends the rounds.
    /// </summary>
    public bool MergePartsLeftToRight(List<ProfileInfo> solidInfos, SheetDimensions sheetDimensions,
        FrameVectors frameVectors, List<Curve> nonMergibleSplitCurves, bool includingPartsWithDifferentEdges)
    {
        _frameVectors = frameVectors;

        bool mergeHappened = false;

        XYZ_ByDirectionComparer comparer = _mergePartsRightToLeft ? new XYZ_ByDirectionComparer(frameVectors.LeftToRight.Negate()) : new XYZ_ByDirectionComparer(frameVectors.LeftToRight);
        
        _solidInfos = _solidInfos.OrderBy(x => x.Profile.BottomCurves.First().GetEndPoint(0), comparer).ToList();

        ProfilesToMerge merge = new ProfilesToMerge();

        for (int i = 0; i < _solidInfos.Count - 1; i++)
        {
            ProfileInfo current = _solidInfos[i];

            current.NonMergibleSplitCurves = nonMergibleSplitCurves;

            current.IncludingPartsWithDifferentEdges = includingPartsWithDifferentEdges;

            if (!merge.IsAlreadyInMerge(current.Id))
            {
                for (int k = i + 1; k < _solidInfos.Count; k++)
                {
                    ProfileInfo next = _solidInfos[k];

                    if (!merge.IsAlreadyInMerge(next.Id))
                    {
                        if (_mergePartsRightToLeft ? current.CanMergePartOnLeftSide(next) || current.CanMergePartOnLeftSideSecondRound(next) : current.CanMergePartOnSide(next) || current.CanMergePartOnSideSecondRound(next))
                        {
                            List<XYZ> points = new List<XYZ>();

                            points.AddRange(current.Profile.AllCurves.GetAllPointsOfCurves(true));
                            points.AddRange(next.Profile.AllCurves.GetAllPointsOfCurves(true));

                            double dimensionOne = PointUtils.GetDimensionInVector(points, _frameVectors.BottomToTop);

                            double dimensionTwo = PointUtils.GetDimensionInVector(points, _frameVectors.LeftToRight);

                            if (sheetDimensions.AllowsDimensions(dimensionOne, dimensionTwo))
                            {
                                merge.MergeSolids(current.Id, next.Id);

                                mergeHappened = true;

                                break;
                            }
                        }
                    }
                }

                if (mergeHappened)
                {
                    break;
                }
            }
        }

        return MergeSolids(merge);
    }

    /// <summary>
    /// Replaces each recorded group with one outline. Both outlines are extruded by _depth along
    /// the normal and united, and the front face of the union gives the new profile, length and
    /// width. A group's ids are removed only after its new ProfileInfo has been added.
    /// </summary>
    private bool MergeSolids(ProfilesToMerge merge)
    {
        bool mergeHappened = false;

        List<int> solidsToRemove = new List<int>();
        
        if (merge.Merge.Any())
        {
            foreach (var mergePair in merge.Merge)
            {
                try
                {
                    // Only the first two ids of a group are read; each pass records a single pair,
                    // so groups here hold exactly two.
                    List<Curve> curvesOne = _solidInfos?.FirstOrDefault(x => x.Id == mergePair[0])?.Profile?.AllCurves;
                    Solid solidOne = SolidUtilities.GetInflatedSolid(curvesOne, _frameVectors.Normal, _depth);

                    List<Curve> curvesTwo = _solidInfos?.FirstOrDefault(x => x.Id == mergePair[1])?.Profile?.AllCurves;
                    Solid solidTwo = SolidUtilities.GetInflatedSolid(curvesTwo, _frameVectors.Normal, _depth);

                    // The continue also skips the flag below, so a null solid leaves both outlines
                    // in place and does not count as a merge.
                    if (solidOne == null || solidTwo == null)
                    {
                        continue;
                    }

                    var resultSolid = BooleanOperationsUtils.ExecuteBooleanOperation(solidOne, solidTwo,
                        BooleanOperationsType.Union);

                    if (resultSolid == null)
                    {
                        continue;
                    }

                    SolidAreaUtils.GetSolidFrontFaceAndLengthAndWidth(resultSolid, _frameVectors,
                        out var face, out var length, out var width, true);

                    // The new id is one above the current maximum, so it cannot collide with any
                    // existing id, including outlines added earlier in the same call.
                    ProfileInfo profileInfo = new ProfileInfo(
                        ProfileCurveUtils.GetFaceProfileModel(face, _frameVectors.LeftToRight,
                            _frameVectors.BottomToTop, true), length, width,
                        _solidInfos.Max(x => x.Id) + 1, _frameVectors);

                    _solidInfos.Add(profileInfo);

                    mergePair.ForEach(i =>
                    {
                        solidsToRemove.Add(i);
                    });

                    mergeHappened = true;
                }
                catch
                {
                }
            }
        }

        // Removal waits until all groups are done, so the id lookups above still find their
        // outlines; the filtered list then replaces _solidInfos.
        List<ProfileInfo> result = new List<ProfileInfo>();
        result.AddRange(_solidInfos.Where(x => !solidsToRemove.Contains(x.Id)));
        _solidInfos = result;
        
        return mergeHappened;
    }
}
