/*
 * Decides whether a split framing part, described by its profile curves, can be merged with a
 * neighbouring part above, below, right or left of it. Each direction has a first-round check that
 * wants identical shared edges and a second-round check that accepts partially overlapping edges.
 * The second round runs only when IncludingPartsWithDifferentEdges is set. It also needs the
 * matching first-round call on the same instance to have left the shared _continueOnSecondRound
 * flag set. Every check also asks IsMergible so that an edge lying on a cut in
 * NonMergibleSplitCurves is never merged away.
 */
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
    /// <summary>
    /// Wraps one part's profile with its size, id and frame directions, and answers merge questions
    /// against another ProfileInfo passed as next. Checks in the first round must run before those
    /// in the second round for the same pair.
    /// </summary>
    public class ProfileInfo : BindableBase
    {
        /// <summary>
        /// Supplies the LeftToRight, BottomToTop and Normal directions used for the extent
        /// measurements, vertical filtering and cut-plane projection below.
        /// </summary>
        private FrameVectors _frameVectors;
        /// <summary>
        /// Backing field for NonMergibleSplitCurves. IsMergible reads it through the property, so
        /// it must be assigned before any merge check; an empty list makes every edge mergible.
        /// </summary>
        private List<Curve> _nonMergibleSplitCurves;
        /// <summary>
        /// Set to true at the start of each first-round check and cleared only when the shared edge
        /// matches exactly but lies on a non-mergible cut. A cleared flag makes all second-round
        /// checks return false until the next first-round call.
        /// </summary>
        private bool _continueOnSecondRound;
        /// <summary>
        /// Stores the profile, dimensions, id and frame vectors. NonMergibleSplitCurves and
        /// IncludingPartsWithDifferentEdges stay unset and must be assigned separately.
        /// </summary>
        public ProfileInfo(ProfileCurveModel profile, double length, double width, int id,FrameVectors frameVectors)
        {
            Profile = profile;
            Length = length;
            Width = width;
            Id = id;
            _frameVectors = frameVectors;
        }
        public int Id { get; set; }
        public ProfileCurveModel Profile { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        /// <summary>
        /// Raises property-change notification through SetProperty, since the class derives from
        /// BindableBase.
        /// </summary>
        public List<Curve> NonMergibleSplitCurves
        {
            get { return _nonMergibleSplitCurves; }
            set
            {
               
                SetProperty(ref _nonMergibleSplitCurves, value);
            }
        }
        /// <summary>
        /// Gates every second-round check; when false, only parts with identical shared edges can
        /// merge.
        /// </summary>
        public bool IncludingPartsWithDifferentEdges { get; set; }
        /// <summary>
        /// First-round test for stacking next on top of this part. Any exception thrown during the
        /// geometry calls, including a failed cast to Line, is swallowed and reported as false.
        /// </summary>
        internal bool CanMergePartOnTop(ProfileInfo next)
        {
            // Reset on each call so an earlier refusal does not block the second round for a
            // different neighbour.
            _continueOnSecondRound = true;
            try
            {
       
                // Simple case: one top edge against one bottom edge, e.g. (0,1)-(2,1) against
                // (2,1)-(0,1), which count as equal in either direction.
                if (this.Profile.TopCurves.Count == 1 && next.Profile.BottomCurves.Count == 1)
                {
                    if (this.Profile.TopCurves[0].AreEqualInAnyDirection(next.Profile.BottomCurves[0]))
                    {
                        if (IsMergible(Profile.TopCurves[0]))
                        {
                            return true;
                        }
                        else
                        {
                            // The edges match exactly, but the edge lies on a cut that must stay.
                            // A looser second-round match would reach the same edge, so it is
                            // disabled.
                            _continueOnSecondRound = false;
                            return false;
                        }

                    }
                }
                else if (next.Profile.BottomCurves.Count == 1 && next.Profile.GetTotalCurveCount() == 3 && Profile.TopCurves.Any(x => x.AreEqualInAnyDirection(next.Profile.BottomCurves[0])))
                {

                    // Reached only when the single-edge case does not apply and next is a
                    // three-curve profile whose bottom edge equals one of this part's top edges.
                    // In that case a top edge of next, extended to an unbounded line, must hit one
                    // of this part's side edges.
                    foreach (var topCurve in next.Profile.TopCurves)
                    {
                        var connectedWithLeftSide = Profile.LeftSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((topCurve as Line).MakeLineUnbound()));
                        if (!connectedWithLeftSide)
                            connectedWithLeftSide = Profile.RightSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((topCurve as Line).MakeLineUnbound()));
                        if (connectedWithLeftSide)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            // Covers edges that did not match and exceptions. _continueOnSecondRound stays true,
            // so the second round may still try.
            return false;
        }
        /// <summary>
        /// Second-round test for next on top, allowing a top edge that only partly overlaps the
        /// neighbour's bottom edge. The first matching pair of edges decides the result through
        /// IsMergible.
        /// </summary>
        internal bool CanMergePartOnTopSecondRound(ProfileInfo next)
        {
            // Both guards must pass: the loose matching must be enabled, and the first round must
            // not have refused an exact edge on a non-mergible cut.
            if (!IncludingPartsWithDifferentEdges)
                return false;
            if (!_continueOnSecondRound)
            {
                return false;
            }
            try
            {
                // For profiles with more than four curves, a top edge whose length equals the
                // whole profile's extent along LeftToRight spans the full width. Such a part is
                // refused. For example, points spanning 2.0 with a 2.0-long top edge give false.
                if (this.Profile.AllCurves.Count>4)
                {
                    var profileLength =this.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.LeftToRight);
                    if(this.Profile.TopCurves.Any(x=>x.Length==profileLength))
                    {
                        return false;
                    }
                }
                // The same full-width rule is applied to the neighbour's bottom edges.
                if (next.Profile.AllCurves.Count > 4)
                {
                    var profileLength = next.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.LeftToRight);
                    if (next.Profile.BottomCurves.Any(x => x.Length == profileLength))
                    {
                        return false;
                    }
                }
                // With one edge on each side, the top edge must lie fully on the neighbour's
                // bottom edge and the two lines must be connected.
                if (this.Profile.TopCurves.Count == 1 && next.Profile.BottomCurves.Count == 1)
                {
                    if (this.Profile.TopCurves.First().IsOneCurveFullyOnAnother(next.Profile.BottomCurves.First()))
                    {
                        if((this.Profile.TopCurves.First() as Line).IsLinesConnected(next.Profile.BottomCurves.First() as Line))
                        {
                            if (IsMergible(Profile.TopCurves[0]))
                            {
                                return true;
                            }
                            else
                            {

                                return false;
                            }
                        }
                    }
                }
                else 
                { 
                    // Multi-edge case. The top lines of this part and the bottom lines of next,
                    // with BottomToTop-directed curves removed, are compared pairwise. The first
                    // overlapping, connected pair settles the answer, so later pairs are never
                    // checked.
                    GetProfileTopAndBottomLines(this.Profile,out var topLinesF,out var bottimLinesF);
                    GetProfileTopAndBottomLines(next.Profile, out var topLinesS, out var bottimLinesS);
                    foreach (var t in topLinesF)
                    {
                        foreach (var b in bottimLinesS)
                        {
                            if (t.IsOneCurveFullyOnAnother(b))
                            {
                                if ((t as Line).IsLinesConnected(b as Line))
                                {
                                    if (IsMergible(t))
                                    {
                                        return true;
                                    }
                                    else
                                    {

                                        return false;
                                    }
                                }
                                else
                                    continue;
                            }
                            else
                                continue;

                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Mirror of CanMergePartOnTop for next placed below this part, with the top and bottom
        /// roles swapped.
        /// </summary>
        internal bool CanMergePartOnBottom(ProfileInfo next)
        {
            // Reset per call, as in the top check, and cleared only on an exact but non-mergible
            // match.
            _continueOnSecondRound = true;
            try
            {
                
                if (this.Profile.BottomCurves.Count == 1 && next.Profile.TopCurves.Count == 1)
                {
                    if (this.Profile.BottomCurves[0].AreEqualInAnyDirection(next.Profile.TopCurves[0]))
                    {
                        if (IsMergible(Profile.BottomCurves[0]))
                        {
                            return true;
                        }
                        else
                        {
                            _continueOnSecondRound = false;
                            return false;
                        }
                    }
                }
                else if (next.Profile.TopCurves.Count == 1 && next.Profile.GetTotalCurveCount() == 3 && Profile.BottomCurves.Any(x => x.AreEqualInAnyDirection(next.Profile.TopCurves[0])))
                {

                    // In the three-curve case, the bottom edges of next are extended to unbounded
                    // lines and tested against the right side edges first, then the left side
                    // edges.
                    foreach (var bottomCurve in next.Profile.BottomCurves)
                    {
                        var connectedWithRight = Profile.RightSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((bottomCurve as Line).MakeLineUnbound()));
                        if (!connectedWithRight)
                            connectedWithRight = Profile.LeftSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((bottomCurve as Line).MakeLineUnbound()));
                        if (connectedWithRight)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Mirror of CanMergePartOnTopSecondRound for a neighbour below: this part's bottom edges
        /// are matched against next's top edges.
        /// </summary>
        internal bool CanMergePartOnBottomSecondRound(ProfileInfo next)
        {
            if (!IncludingPartsWithDifferentEdges)
                return false;
            if (!_continueOnSecondRound)
            {
                return false;
            }
            try
            {
                // A bottom edge as long as the profile's LeftToRight extent spans the full width,
                // and the part is refused.
                if (this.Profile.AllCurves.Count > 4)
                {
                    var profileLength = this.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.LeftToRight);
                    if (this.Profile.BottomCurves.Any(x => x.Length == profileLength))
                    {
                        return false;
                    }
                }
                if (next.Profile.AllCurves.Count > 4)
                {
                    var profileLength = next.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.LeftToRight);
                    if (next.Profile.TopCurves.Any(x => x.Length == profileLength))
                    {
                        return false;
                    }
                }
                // With one edge on each side, the edges must overlap fully and connect, and then
                // IsMergible decides.
                if (this.Profile.BottomCurves.Count == 1 && next.Profile.TopCurves.Count == 1)
                {
                    if (this.Profile.BottomCurves.First().IsOneCurveFullyOnAnother(next.Profile.TopCurves.First()))
                    {
                        if ((this.Profile.BottomCurves.First() as Line).IsLinesConnected(next.Profile.TopCurves.First() as Line))
                        {
                            if (IsMergible(Profile.BottomCurves[0]))
                            {
                                return true;
                            }
                            else
                            {

                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Only the bottom lines of this part and the top lines of next are used here;
                    // the other two lists are computed but unused.
                    GetProfileTopAndBottomLines(this.Profile, out var topLinesF, out var bottimLinesF);
                    GetProfileTopAndBottomLines(next.Profile, out var topLinesS, out var bottimLinesS);
                    foreach (var b in bottimLinesF)
                    {
                        foreach (var t in topLinesS)
                        {
                            if (b.IsOneCurveFullyOnAnother(t))
                            {
                                if ((b as Line).IsLinesConnected(t as Line))
                                {
                                    if (IsMergible(b))
                                    {
                                        return true;
                                    }
                                    else
                                    {

                                        return false;
                                    }
                                }
                                else
                                    continue;
                            }
                            else
                                continue;

                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// First-round test for next to the right: this part's single right side edge must equal
        /// next's single left side edge. Unlike the top and bottom checks, there is no three-curve
        /// fallback.
        /// </summary>
        internal bool CanMergePartOnSide(ProfileInfo next)
        {
            _continueOnSecondRound = true;
            try
            {
              
                if (this.Profile.RightSideCurves.Count == 1 && next.Profile.LeftSideCurves.Count == 1)
                {
                    if (this.Profile.RightSideCurves[0].AreEqualInAnyDirection(next.Profile.LeftSideCurves[0]))
                    {
                        if (IsMergible(Profile.RightSideCurves[0]))
                        {
                            return true;
                        }
                        else
                        {
                            // Exact match on a non-mergible cut: the second round is blocked and
                            // control falls through to return false.
                            _continueOnSecondRound = false;

                        }

                    }
                }
            }
            catch
            {
                return false;
            }

           
            return false;
        }
        /// <summary>
        /// Second-round test for a right-hand neighbour whose side edge may be shorter than, but
        /// collinear with, this part's right edge. The outer top and bottom edges must also meet
        /// end to end and be parallel.
        /// </summary>
        internal bool CanMergePartOnSideSecondRound(ProfileInfo next)
        {

            if (!IncludingPartsWithDifferentEdges)
                return false;
            if (!_continueOnSecondRound)
            {
                return false;
            }
            try
            {
                // leftSideLine holds this part's right side edge and rightSideLine holds next's
                // left side edge. Both are null if the first side curve is not a Line.
                var leftSideLine = this.Profile.RightSideCurves.FirstOrDefault() as Line;
                var rightSideLine = next.Profile.LeftSideCurves.FirstOrDefault() as Line;
                GetProfileMostTopAndBottomLines(this.Profile, out var topLineF, out var bufferLinesF);
                GetProfileMostTopAndBottomLines(next.Profile, out var topLineS, out var bufferLinesS);
                // Any side edge or outermost top or bottom edge that could not be found ends the
                // check with false.
                if(new Curve[] { leftSideLine, rightSideLine, topLineF, bufferLinesF, topLineS, bufferLinesS}.Contains(null))
                {
                    return false;
                }
                // Same full-extent rule, measured along BottomToTop: a side edge as tall as the
                // whole profile is refused.
                if (this.Profile.AllCurves.Count > 4)
                {
                    var solidWidth = this.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.BottomToTop);
                    if (this.Profile.RightSideCurves.Any(x => x.Length == solidWidth))
                    {
                        return false;
                    }
                }
                if (next.Profile.AllCurves.Count > 4)
                {
                    var profileWidth = next.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.BottomToTop);
                    if (next.Profile.LeftSideCurves.Any(x => x.Length == profileWidth))
                    {
                        return false;
                    }
                }
                // One side edge must contain all points of the other. For example, a segment from
                // height 0 to 1 lies within one from 0 to 2 on the same line, so the check passes.
                if(!leftSideLine.IsAllPointsInLine(rightSideLine.GetPointsOfLine())&& !rightSideLine.IsAllPointsInLine(leftSideLine.GetPointsOfLine()))
                {
                    return false;
                }
                // It is enough for either the top pair or the bottom pair to share an end point.
                if(!(topLineF as Line).IsLinesConnectedByEndPoints(topLineS as Line))
                {
                    if(!(bufferLinesF as Line).IsLinesConnectedByEndPoints(bufferLinesS as Line))
                    {
                        return false;
                    }
                }
                // Both the top pair and the bottom pair must be parallel, so the merged outline
                // keeps straight top and bottom runs.
                if(!(topLineF as Line).IsLinesParallel(topLineS as Line)|| !(bufferLinesF as Line).IsLinesParallel(bufferLinesS as Line))
                {
                    return false;
                }
                
                // Only this part's right edge is tested against the non-mergible cuts.
                if (!IsMergible(leftSideLine))
                {
                    return false;
                }
                
            }
            catch
            {
                return false;
            }
           
            return true ;
        }
        /// <summary>
        /// Mirror of CanMergePartOnSide for next placed to the left: this part's left edge must
        /// equal next's right edge.
        /// </summary>
        internal bool CanMergePartOnLeftSide(ProfileInfo next)
        {
            _continueOnSecondRound = true;
            try
            {

                if (this.Profile.LeftSideCurves.Count == 1 && next.Profile.RightSideCurves.Count == 1)
                {
                    if (this.Profile.LeftSideCurves[0].AreEqualInAnyDirection(next.Profile.RightSideCurves[0]))
                    {
                        if (IsMergible(Profile.LeftSideCurves[0]))
                        {
                            return true;
                        }
                        else
                        {
                            _continueOnSecondRound = false;
                            
                        }

                    }
                }
            }
            catch
            {
                return false;
            }


            return false;
        }
        /// <summary>
        /// Mirror of CanMergePartOnSideSecondRound with the sides swapped: leftSideLine is this
        /// part's left edge, and rightSideLine is next's right edge.
        /// </summary>
        internal bool CanMergePartOnLeftSideSecondRound(ProfileInfo next)
        {
            if (!IncludingPartsWithDifferentEdges)
                return false; 
            if (!_continueOnSecondRound)
            {
                return false;
            }
            try
            {
                // A null edge from a missing or non-Line side curve is caught by the null check
                // that follows.
                var leftSideLine = this.Profile.LeftSideCurves.FirstOrDefault() as Line;
                var rightSideLine = next.Profile.RightSideCurves.FirstOrDefault() as Line;
                GetProfileMostTopAndBottomLines(this.Profile, out var topLineF, out var bufferLinesF);
                GetProfileMostTopAndBottomLines(next.Profile, out var topLineS, out var bufferLinesS);
                if(new Curve[] { leftSideLine, rightSideLine, topLineF, bufferLinesF, topLineS, bufferLinesS}.Contains(null))
                {
                    return false;
                }
                if (this.Profile.AllCurves.Count > 4)
                {
                    var solidWidth = this.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.BottomToTop);
                    if (this.Profile.LeftSideCurves.Any(x => x.Length == solidWidth))
                    {
                        return false;
                    }
                }
                if (next.Profile.AllCurves.Count > 4)
                {
                    var profileWidth = next.Profile.AllCurves.GetAllPointsOfCurves(true).GetDimensionInVector(_frameVectors.BottomToTop);
                    if (next.Profile.RightSideCurves.Any(x => x.Length == profileWidth))
                    {
                        return false;
                    }
                }
                // As for the right side: one edge must contain every point of the other, or the
                // parts are not merged.
                if(!leftSideLine.IsAllPointsInLine(rightSideLine.GetPointsOfLine())&& !rightSideLine.IsAllPointsInLine(leftSideLine.GetPointsOfLine()))
                {
                    return false;
                }
                if(!(topLineF as Line).IsLinesConnectedByEndPoints(topLineS as Line))
                {
                    if(!(bufferLinesF as Line).IsLinesConnectedByEndPoints(bufferLinesS as Line))
                    {
                        return false;
                    }
                }
                if(!(topLineF as Line).IsLinesParallel(topLineS as Line)|| !(bufferLinesF as Line).IsLinesParallel(bufferLinesS as Line))
                {
                    return false;
                }
                
                if (!IsMergible(leftSideLine))
                {
                    return false;
                }
                
            }
            catch
            {
                return false;
            }
           
            return true ;
        }
        /// <summary>
        /// Gathers a profile's top and bottom curves, skipping each curve whose direction,
        /// normalised to the positive direction, equals BottomToTop. Vertical segments are
        /// therefore left out of the pairwise comparison in the second round.
        /// </summary>
        private void GetProfileTopAndBottomLines(ProfileCurveModel profile, out List<Curve> topLines, out List<Curve> bottomLines)
        {
            topLines = new List<Curve>();
            bottomLines = new List<Curve>();
            List<Curve> activePoints = new();
            activePoints.AddRange(profile.TopCurves);
            activePoints.GetEndPoints(true);
            // The comparison uses the positively oriented vector, so a curve drawn in either
            // direction is treated the same.
            foreach (var l in profile.TopCurves)
            {
                if (!l.GetVectorOfCurveByToPositiveDirection().IsVectorsEqual(_frameVectors.BottomToTop))
                {
                    topLines.Add(l);
                }
            }
            foreach (var l in profile.BottomCurves)
            {
                if (!l.GetVectorOfCurveByToPositiveDirection().IsVectorsEqual(_frameVectors.BottomToTop))
                {
                    bottomLines.Add(l);
                }
            }
        }
        /// <summary>
        /// Finds the outermost top and bottom edges of a profile. A single curve on a side is taken
        /// directly. Otherwise the edge touching the highest or lowest end point that is not
        /// parallel to BottomToTop is chosen. Either output stays null when no curve qualifies.
        /// </summary>
        private void GetProfileMostTopAndBottomLines(ProfileCurveModel profile, out Curve mostTopLine, out Curve mostBottomLine)
        {
            mostTopLine = null;
            mostBottomLine = null;
            if (profile.TopCurves.Count() == 1)
            {
                mostTopLine = profile.TopCurves.First();
            }
            if (profile.BottomCurves.Count() == 1)
            {
                mostBottomLine = profile.BottomCurves.First();
            }
            // Both sides had exactly one curve, so no point search is needed.
            if (mostTopLine != null&& mostBottomLine!=null)
            {
                return ;
            }
            List<Curve> activePoints = new();
            activePoints.AddRange(profile.TopCurves);
            activePoints.AddRange(profile.BottomCurves);
            // End points of all top and bottom curves are ordered along BottomToTop. The first is
            // used as the lowest point and the last as the highest.
            var mostButtomPoints = activePoints.GetEndPoints(true).SortPointsInDirection(_frameVectors.BottomToTop);
            // A reference line in the BottomToTop direction is built only so its direction can be
            // compared: an edge parallel to it is vertical and is skipped.
            var mostBottomLineV = LineUtils.NewLine(mostButtomPoints.First(), _frameVectors.BottomToTop,true);
            if (mostTopLine == null)
            {
                // The first top curve that touches the highest point and is not vertical wins; the
                // loop stops there.
                var topPoint = mostButtomPoints.Last();
                foreach (var l in profile.TopCurves)
                {
                    if((l as Line).GetPointsOfLine().Any(x=>x.IsTwoPointsEqual(topPoint))&& !(l as Line).IsLinesParallel(mostBottomLineV))
                    { 
                    mostTopLine = l;
                    break ;
                    }
                }
            }
            if (mostBottomLine == null)
            {
                // The lowest point is used the same way for the bottom curves.
                var bottomPoint = mostButtomPoints.First();
                foreach (var l in profile.BottomCurves)
                {
                    if ((l as Line).GetPointsOfLine().Any(x => x.IsTwoPointsEqual(bottomPoint)) && !(l as Line).IsLinesParallel(mostBottomLineV))
                    {
                        mostBottomLine = l;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns false when the edge, projected onto the cut plane, lies on one of the
        /// non-mergible split curves, and true otherwise. Every merge check calls this before it
        /// returns true.
        /// </summary>
        private bool IsMergible(Curve curveToCheck)
        {
            // With no recorded cuts, every edge is mergible.
            if (!NonMergibleSplitCurves.Any())
            {
                return true;
            }
            // The plane is taken from the first split curve with the frame normal, so all cuts are
            // assumed to share that plane. The edge is projected onto it before comparing.
            var splitPlane =NonMergibleSplitCurves[0].GetCurvePlane(_frameVectors.Normal); 
            curveToCheck = curveToCheck.CurveProjectionOnPlane(splitPlane);
            // The edge is refused if any cut and the projected edge satisfy
            // IsOneCurveFullyOnAnother.
            if (NonMergibleSplitCurves.Any(x => x.IsOneCurveFullyOnAnother(curveToCheck)))
                return false; 
            return true ;
        }
    }
}
