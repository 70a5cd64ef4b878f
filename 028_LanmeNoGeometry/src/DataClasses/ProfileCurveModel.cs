/*
 * Holds one section profile as four edge lists (bottom, right side, top, left side), plus uncut
 * copies of the top and bottom, and builds flat curve lists from them in fixed orders. Copying,
 * moving, comparing, exporting and drawing all work through these flat lists, mostly AllCurves.
 * ApplyTransform, ConnectInlineSideCurves and TryToFixTopBottomDirections store their results back
 * into the edge list properties. Most methods catch exceptions and return the input point or do
 * nothing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry.DataClasses
{
    public class ProfileCurveModel
    {
        public string Tag;
        public Transform AppliedTransform { get; set; } = null;
        #region Current Curves

        /// <summary>
        /// Goes bottom, right, top, left, each curve in its stored direction. Null or empty lists
        /// are skipped and null entries removed, so the result is never null.
        /// </summary>
        public List<Curve> AllCurves
        {
            get
            {
                var res = new List<Curve>();
                if (!BottomCurves.IsNullOrEmptyIList())
                    res.AddRange(BottomCurves);
                if (!RightSideCurves.IsNullOrEmptyIList())
                    res.AddRange(RightSideCurves);
                if (!TopCurves.IsNullOrEmptyIList())
                    res.AddRange(TopCurves);
                if (!LeftSideCurves.IsNullOrEmptyIList())
                    res.AddRange(LeftSideCurves);
                res.RemoveAll(x => x==null);
                return res;
            }
        }
        public List<Curve> AllCurvesStartingFromLeftSide
        {
            get
            {
                var res = new List<Curve>();
                if (!LeftSideCurves.IsNullOrEmptyIList())
                    res.AddRange(LeftSideCurves);
                if (!TopCurves.IsNullOrEmptyIList())
                    res.AddRange(TopCurves);
                if (!RightSideCurves.IsNullOrEmptyIList())
                    res.AddRange(RightSideCurves);
                if (!BottomCurves.IsNullOrEmptyIList())
                    res.AddRange(BottomCurves);
                res.RemoveAll(x => x == null);
                return res;
            }
        }
        /// <summary>
        /// Despite the name, this starts at the bottom: bottom, right, then top and left, each
        /// passed through RevereseCurves and then with the list order flipped. Top curves T0,T1
        /// come out as the RevereseCurves results for T1, then T0.
        /// </summary>
        public List<Curve> AllCurvesStartingFromLeftSideCounterclockwise
        {
            get
            {
                var res = new List<Curve>();
                if (!BottomCurves.IsNullOrEmptyIList())
                    res.AddRange(BottomCurves);
                if (!RightSideCurves.IsNullOrEmptyIList())
                    res.AddRange(RightSideCurves);
                if (!TopCurves.IsNullOrEmptyIList())
                {
                    var revTop = TopCurves.RevereseCurves(false);
                    revTop.Reverse();
                    res.AddRange(revTop);
                }
                if (!LeftSideCurves.IsNullOrEmptyIList())
                {
                    var revLeft = LeftSideCurves.RevereseCurves(false);
                    revLeft.Reverse();
                    res.AddRange(revLeft);
                }
                res.RemoveAll(x => x == null);
                return res;
            }
        }
        /// <summary>
        /// The lists start empty, but setters and the constructors can store null, so the getters
        /// test with IsNullOrEmptyIList first.
        /// </summary>
        public List<Curve> BottomCurves { get; set; } = new List<Curve>();
        public List<Curve> BottomCurvesUnCut { get; set; } = new List<Curve>();
        public List<Curve> TopCurvesUnCut { get; set; } = new List<Curve>();
        public List<Curve> LeftSideCurves { get; set; } = new List<Curve>();
        public List<Curve> RightSideCurves { get; set; } = new List<Curve>();
        public List<Curve> TopCurves { get; set; } = new List<Curve>();
        #endregion

        #region Constructors
        public ProfileCurveModel() { }

        /// <summary>
        /// Clones every curve so the copy shares no curves with the source, and a null list stays
        /// null. Tag, AppliedTransform and LeftToRightLine are not copied. If a clone throws, the
        /// lists already assigned keep their clones and the rest keep their empty defaults.
        /// </summary>
        public ProfileCurveModel(ProfileCurveModel other)
        {
            try
            {
                BottomCurves = other.BottomCurves?.Select(x => x.Clone()).ToList();
                TopCurves = other.TopCurves?.Select(x => x.Clone()).ToList();
                LeftSideCurves = other.LeftSideCurves?.Select(x => x.Clone()).ToList();
                RightSideCurves = other.RightSideCurves?.Select(x => x.Clone()).ToList();

                TopCurvesUnCut = other.TopCurvesUnCut?.Select(x => x.Clone()).ToList();
                BottomCurvesUnCut = other.BottomCurvesUnCut?.Select(x => x.Clone()).ToList();
            }
            catch { }
        }


        /// <summary>
        /// Stores the given lists by reference, with no copying. The uncut lists stay empty.
        /// </summary>
        public ProfileCurveModel(List<Curve> bottomCurves, List<Curve> leftSideCurves, List<Curve> rightSideCurves, List<Curve> topCurves)
        {
            BottomCurves = bottomCurves; LeftSideCurves = leftSideCurves; RightSideCurves = rightSideCurves; TopCurves = topCurves;
        }
        #endregion

        #region GetMethods from here
        /// <summary>
        /// Builds an unbound line through mid along topDir and returns its first hit, testing top
        /// curves in list order.
        /// </summary>
        public XYZ IntersectWithTop(XYZ mid, XYZ topDir, bool modifyPointIfNotFoundDirectIntersecttion)
        {
            var result = mid;
            try
            {
                var line = LineUtils.NewLineUnbound(mid, topDir);
                foreach (var top in TopCurves)
                {
                    var check = IntersectionUtils.GetCurvesIntersectionPoint(top, line);
                    if (check != null)
                        return check;
                }
                // Falls back to the midpoint of the top curve whose nearer endpoint is closest to
                // mid. With no top curves, First throws, the catch runs and mid is returned.
                if (modifyPointIfNotFoundDirectIntersecttion)
                {
                    return (from curve in TopCurves
                            let p0 = CurveUtils.GetEndPoint(curve, 0)
                            let p1 = CurveUtils.GetEndPoint(curve, 1)
                            let distance1 = mid.DistanceTo(p0)
                            let distance2 = mid.DistanceTo(p1)
                            let minDistance = Math.Min(distance1, distance2)
                            orderby minDistance
                            select curve)
                    .First().GetMiddlePointOfCurve();
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Not part of any flat list. ApplyTransform moves it along with the edges.
        /// </summary>
        public Curve LeftToRightLine { get; set; }
        public int GetTotalCurveCount()
        {
            return BottomCurves.Count + TopCurves.Count + LeftSideCurves.Count + RightSideCurves.Count;
        }
        #endregion

        #region Logic


        /// <summary>
        /// Records the transform and replaces each non-empty list with its transformed curves.
        /// Calling this twice moves the curves twice, while AppliedTransform holds only the last
        /// transform.
        /// </summary>
        public void ApplyTransform(Transform linkedTransfom)
        {
            AppliedTransform = linkedTransfom;
            if (LeftToRightLine != null) LeftToRightLine = LeftToRightLine.CreateTransformed(linkedTransfom);
            if (!BottomCurves.IsNullOrEmptyIList()) BottomCurves = BottomCurves.GetCurvesTransformed(linkedTransfom);
            if (!BottomCurvesUnCut.IsNullOrEmptyIList()) BottomCurvesUnCut = BottomCurvesUnCut.GetCurvesTransformed(linkedTransfom);
            if (!TopCurvesUnCut.IsNullOrEmptyIList()) TopCurvesUnCut = TopCurvesUnCut.GetCurvesTransformed(linkedTransfom);
            if (!TopCurves.IsNullOrEmptyIList()) TopCurves = TopCurves.GetCurvesTransformed(linkedTransfom);
            if (!LeftSideCurves.IsNullOrEmptyIList()) LeftSideCurves = LeftSideCurves.GetCurvesTransformed(linkedTransfom);
            if (!RightSideCurves.IsNullOrEmptyIList()) RightSideCurves = RightSideCurves.GetCurvesTransformed(linkedTransfom);
        }
        /// <summary>
        /// Draws the AllCurves set, then regenerates and refreshes the active view so the curves
        /// appear. Any failure is caught, so nothing is reported.
        /// </summary>
        public void DrawProfile(Document doc, bool drawDirs = true)
        {
            try
            {
                if(drawDirs)
                    this.AllCurves.ForEach(c => c.DrawCurveAndDir(doc));
                else
                    this.AllCurves.ForEach(c => DrawUtils.DrawCurve(doc, c));
                doc.Regenerate();
                new UIDocument(doc).RefreshActiveView();
            }
            catch { }
        }
        /// <summary>
        /// Uses the AllCurves order, so top and left curves keep their stored directions, unlike
        /// GetAllCurvesInContiniousManerLikeInCurveArray.
        /// </summary>
        public CurveArray ToCurveArray()
        {
            var ca = new CurveArray();
            AllCurves.ForEach(c => ca.Append(c));
            return ca;
        }
        #endregion
        /// <summary>
        /// Equality depends on order: the flattened lists must have the same length, and each curve
        /// must match the curve at the same index within 0.0001. The same curves in another order
        /// compare unequal.
        /// </summary>
        public bool IsEqualTo(ProfileCurveModel compareTo)
        {
            if (compareTo == null) return false;
            var crvs = AllCurves;
            var compareToCurves = compareTo.AllCurves;
            if (crvs.Count != compareToCurves.Count) return false;
            return crvs.Select((c, i) => new { c, i })
                .All(x => x.c.IsCurvesEqual(compareToCurves[x.i], 0.0001));
        }
        /// <summary>
        /// Bottom and right are added as stored. Top and left are added last to first with each
        /// curve reversed, so top curves T0,T1 add reversed T1, then reversed T0.
        /// </summary>
        public List<Curve> GetAllCurvesInContiniousManerLikeInCurveArray()
        {
            var res = new List<Curve>();
            if (!BottomCurves.IsNullOrEmptyIList())
                res.AddRange(BottomCurves);
            if (!RightSideCurves.IsNullOrEmptyIList())
                res.AddRange(RightSideCurves);
            if (!TopCurves.IsNullOrEmptyIList())
                for (int i = TopCurves.Count - 1; i > -1; i--)
                    res.Add(TopCurves[i].ReverseCurve());
            if (!LeftSideCurves.IsNullOrEmptyIList())
                for (int i = LeftSideCurves.Count - 1; i > -1; i--)
                    res.Add(LeftSideCurves[i].ReverseCurve());
            res.RemoveAll(x => x == null);
            return res;
        }
        /// <summary>
        /// True only when both side lists are null or empty and at least one top or bottom curve
        /// exists.
        /// </summary>
        public bool IsTriangle()
        {
            if((LeftSideCurves == null || LeftSideCurves.Count == 0) &&
                (RightSideCurves == null || RightSideCurves.Count == 0))
                return AllCurves?.Any() == true;
            return false;
        }

        public double GetDimensionInVector(XYZ vector) => PointUtils.GetDimensionInVector(GetAllEndPoints(), vector);
        public List<XYZ> GetAllEndPoints() => CurveUtils.GetPointsOfCurves(AllCurves);

        /// <summary>
        /// Changes this instance and returns it, so calls can be chained.
        /// </summary>
        public ProfileCurveModel TryToFixTopBottomDirections(XYZ leftDir)
        {
            this.TopCurves = TryToFixDirectionOfCurves(TopCurves, leftDir);
            this.BottomCurves = TryToFixDirectionOfCurves(BottomCurves, leftDir);
            return this;
        }

        /// <summary>
        /// Edits the list it is given in place and returns that same list. A curve is rebuilt as a
        /// bound line from its end to its start when its direction points against directionToGoBy.
        /// </summary>
        private List<Curve> TryToFixDirectionOfCurves(List<Curve> sideCurves, XYZ directionToGoBy)
        {
            bool planeChanged = false;
            for (int i = 0; i < sideCurves.Count; i++)
            {
                var dot = sideCurves[i].GetVectorOfCurve().DotProduct(directionToGoBy);
                // A curve perpendicular to the direction is flipped only if an earlier curve was
                // flipped. For dot products 1, -1, 0, the second curve is flipped and so is the
                // third.
                if (DoubleUtilities.IsDoublesEqual(dot, 0d))
                {
                    if (planeChanged)
                    {
                        sideCurves[i] = LineUtils.NewLineBound(
                                            CurveUtils.GetEndPoint(sideCurves[i], 1),
                                            CurveUtils.GetEndPoint(sideCurves[i], 0));
                    }
                    continue;
                }

                if (dot < 0)
                {
                    sideCurves[i] = LineUtils.NewLineBound(
                                            CurveUtils.GetEndPoint(sideCurves[i], 1),
                                            CurveUtils.GetEndPoint(sideCurves[i], 0));
                    planeChanged = true;
                }
            }
            return sideCurves;
        }

        /// <summary>
        /// Stores each merged result back, replacing the edge lists.
        /// </summary>
        public void ConnectInlineSideCurves()
        {
            LeftSideCurves = LeftSideCurves.ConnectConnectedParallelCurves();
            RightSideCurves = RightSideCurves.ConnectConnectedParallelCurves();
            BottomCurves = BottomCurves.ConnectConnectedParallelCurves();
            TopCurves = TopCurves.ConnectConnectedParallelCurves();
        }
    }
}
