/*
 * Holds a planar profile as left, right, bottom and top side curves kept in a ProfileCurveModel,
 * plus a list of inner loops, and derives filtered views of them on demand. Most list getters
 * rebuild their result on each read by filtering _innerLoops by closedness and curve type, unless
 * a setter has stored an explicit non-empty list first. A few results are cached
 * (_closedLoopsOfFace, _leftToRightLine, _bottomToTopLine); ApplyTransform moves the stored
 * geometry and transforms or resets these caches so they stay consistent with it. The conversion
 * methods project the contour and closed inner loops onto plane P as CurveLoops and build a
 * PlanarFace or extruded Solid from them, returning null on any exception. The remaining helpers
 * map a bounding position to its curves, its neighbouring sides or its opposite side, and
 * reconnect parallel curves.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Utilities;
using LanmeNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// Rectangle leftB
    ///      |        rightT
    ///      |        /
    ///      |       /
    ///      |      /
    ///      |     /
    ///      |    /
    ///      |   /
    ///      |  /
    ///      | /
    ///      0/
    ///      /
    ///  leftB      rightF
    /// </summary>
    public class ProfileByVectors
    {
        #region Properties
        public string ParentGuid { get; set; }
        /// <summary>
        /// Each instance gets a new random identifier when it is constructed; it is a public field,
        /// so callers can overwrite it.
        /// </summary>
        public string GUID = Guid.NewGuid().ToString();

        /// <summary>
        /// Backing store that every inner-loop filter below reads directly. Code that assigns it
        /// without the InnerLoops setter must clear _closedLoopsOfFace itself, as ApplyTransform
        /// does.
        /// </summary>
        private List<List<Curve>> _innerLoops = new List<List<Curve>>();
        /// <summary>
        /// Explicit value for OtherClosedLoops; while it is empty, the getter derives the result
        /// from _innerLoops instead.
        /// </summary>
        private List<List<Curve>> _otherClosedLoops = new List<List<Curve>>();
        /// <summary>
        /// Explicit value for RoundLoops, with the same fallback to _innerLoops while it is empty.
        /// </summary>
        private List<List<Curve>> _roundLoops = new List<List<Curve>>();
        /// <summary>
        /// Explicit value for InnerContourCurves, with the same fallback to open loops in
        /// _innerLoops.
        /// </summary>
        private List<List<Curve>> _innerContourCurves = new List<List<Curve>>();

        /// <summary>
        /// Only records the last transform passed to ApplyTransform; nothing here reapplies it.
        /// </summary>
        public Transform AppliedTransform { get; set; }

        public Plane P { get; set; }
        public PositionVectors PV { get; set; }
        public BoundingPlanes BP { get; set; }

        /// <summary>
        /// The four side properties below forward to this model. While it is null, their getters
        /// return null and their setters silently discard the value.
        /// </summary>
        public ProfileCurveModel Profile { get; set; }
        public List<Curve> LeftSide
        {
            // Returns the model's own list, not a copy, so edits made through it change the
            // profile.
            get => Profile?.LeftSideCurves;
            set { if (Profile != null) Profile.LeftSideCurves = value; }
        }
        public List<Curve> RightSide
        {
            get => Profile?.RightSideCurves;
            set { if (Profile != null) Profile.RightSideCurves = value; }
        }
        public List<Curve> BottomSide
        {
            get => Profile?.BottomCurves;
            set { if (Profile != null) Profile.BottomCurves = value; }
        }
        public List<Curve> TopSide
        {
            get => Profile?.TopCurves;
            set { if (Profile != null) Profile.TopCurves = value; }
        }
        public List<Curve> ContourLoop
        {
            // Read-only; the order of the curves comes from ProfileCurveModel.AllCurves.
            get => Profile?.AllCurves;
        }
        public List<Curve> ContourLoopStartingFromLeftSide
        {
            // The null-conditional short-circuits the whole chain, so the result is null when
            // Profile is null. Otherwise the curves are reordered to connect end to start, with
            // the starting curve chosen at the upper end of a corner as the flag requests.
            get => Profile?.AllCurvesStartingFromLeftSide
                             .GetContiguosCurves(shouldSetStartingCurveForUpperEndOfCorner: true);
        }
        public List<Curve> ContourLoopStartingFromLeftSideCounterclockwise
        {
            // Same ordering as ContourLoopStartingFromLeftSide, built from the counterclockwise
            // sequence.
            get => Profile?.AllCurvesStartingFromLeftSideCounterclockwise
                             .GetContiguosCurves(shouldSetStartingCurveForUpperEndOfCorner: true);
        }
        public List<List<Curve>> InnerLoops
        {
            // Resets the cached ClosedLoopsOfFace so it is rebuilt from the new loops. Adding to
            // the list returned by the getter does not reset it, so callers must reassign the
            // list.
            set { _innerLoops = value; _closedLoopsOfFace = null; }
            get 
            {
                // A null assigned through the setter becomes an empty list on the next read, so
                // callers can always iterate the result.
                if (_innerLoops == null)
                    _innerLoops = new List<List<Curve>>();

                return _innerLoops;
            }
        }
        public List<List<Curve>> InnerClosedLoops 
        { 
            // Recomputed on each read as the closed subset of _innerLoops; open loops are
            // excluded. The result is an empty list when there are none.
            get => 
                !CollectionUtils.IsNullOrEmptyIList(_innerLoops) ? 
                _innerLoops.FindAll(loop => CurveUtils.CheckIfLoopIsClosed(loop)) : 
                new List<List<Curve>>();
        }
        /// <summary>
        /// Closed loops supplied from outside. They are merged in AllInnerClosedLoops but are not
        /// used by ClosedLoopsOfFace or ConvertToLoops.
        /// </summary>
        public List<List<Curve>> AdditionalInnerClosedLoops { get; set; } = new List<List<Curve>>();
        /// <summary>
        /// Example: inner loops [a circle of two arcs, a closed rectangle of four lines, an open
        /// polyline] give the rectangle here, the circle in RoundLoops and the polyline in
        /// InnerContourCurves.
        /// </summary>
        public List<List<Curve>> OtherClosedLoops
        {
            set => _otherClosedLoops = value;
            get
            {
                // A stored non-empty list wins; an empty stored list falls through to derivation.
                if(_otherClosedLoops.IsNotEmpty())
                    return _otherClosedLoops;

                // A loop counts here if it is closed and at least one of its curves is not an Arc,
                // so mixed arc and line loops land here rather than in RoundLoops.
                if (!CollectionUtils.IsNullOrEmptyIList(_innerLoops))
                    return _innerLoops.FindAll(loop => !(loop.All(c => c is Arc)) && CurveUtils.CheckIfLoopIsClosed(loop));

                return new List<List<Curve>>();
            }
        }
        public List<List<Curve>> RoundLoops
        {
            set => _roundLoops = value;
            get
            {
                if (_roundLoops.IsNotEmpty())
                    return _roundLoops;

                // Only closed loops made entirely of Arcs.
                if (!CollectionUtils.IsNullOrEmptyIList(_innerLoops))
                    return _innerLoops.FindAll(loop => loop.All(c => c is Arc) && CurveUtils.CheckIfLoopIsClosed(loop));

                return new List<List<Curve>>();
            }
        }
        public List<List<Curve>> HermiteSplineLoops
        {
            //Features HermiteSplines
            get
            {
                // There is no setter, so this is always derived. A closed loop that mixes
                // HermiteSplines with other curves appears in OtherClosedLoops rather than here.
                if (!CollectionUtils.IsNullOrEmptyIList(_innerLoops))
                    return _innerLoops.FindAll(loop => loop.All(c => c is HermiteSpline) && CurveUtils.CheckIfLoopIsClosed(loop));

                return new List<List<Curve>>();
            }
        }
        public List<List<Curve>> InnerContourCurves
        {
            set => _innerContourCurves = value; 
            get
            {
                if (_innerContourCurves.IsNotEmpty())
                    return _innerContourCurves; 

                // Open inner loops only.
                if(!CollectionUtils.IsNullOrEmptyIList(_innerLoops))
                    return _innerLoops.FindAll(loop => !CurveUtils.CheckIfLoopIsClosed(loop));
                
                // Reached when no explicit list is stored and _innerLoops is null or empty; a null
                // store is replaced by an empty list here.
                if(_innerContourCurves == null)
                    _innerContourCurves = new List<List<Curve>>();

                return _innerContourCurves;
            }
        }
        public List<Curve> ContourLoopWithoutInnerCurves
        {
            get
            {
                // Removes every contour curve that equals a curve of some open inner loop, in
                // either direction. Example: a contour of 6 curves where 2 coincide with an open
                // inner polyline yields the other 4.
                if (!CollectionUtils.IsNullOrEmptyIList(ContourLoop) &&
                    !CollectionUtils.IsNullOrEmptyIList(InnerContourCurves))
                    return ContourLoop.FindAll(c => !InnerContourCurves.Any(innerLoop => innerLoop.Any(inner => c.AreEqualInAnyDirection(inner))));

                if (!CollectionUtils.IsNullOrEmptyIList(ContourLoop))
                    return ContourLoop;

                // Returns null, not an empty list, when the contour itself is null or empty.
                return null;
            }
        }
        public List<List<Curve>> AllInnerClosedLoops
        {
            get
            {
                // Returns a new concatenated list on each read and does not remove duplicates
                // between the two sources.
                var closedLoops = new List<List<Curve>>();
                if(!CollectionUtils.IsNullOrEmptyIList(InnerClosedLoops))
                    closedLoops.AddRange(InnerClosedLoops);

                if(!CollectionUtils.IsNullOrEmptyIList(AdditionalInnerClosedLoops))
                    closedLoops.AddRange(AdditionalInnerClosedLoops);

                return closedLoops;
            }
        }
        public List<Curve> LeftSideWithoutInnerContourLoops
        {
            get 
            {
                // Applies the same filter as ContourLoopWithoutInnerCurves to one side. When
                // nothing is filtered, it returns the side list itself (possibly null) rather than
                // a copy.
                if (InnerContourCurves.IsNotEmpty() && LeftSide.IsNotEmpty())
                    return LeftSide.FindAll(c => !InnerContourCurves.Any(innerLoop => innerLoop.Any(inner => c.AreEqualInAnyDirection(inner))));

                return LeftSide;
            }
        }
        public List<Curve> RightSideWithoutInnerContourLoops
        {
            get
            {
                // Same rule as LeftSideWithoutInnerContourLoops, for the right side.
                if (InnerContourCurves.IsNotEmpty() && RightSide.IsNotEmpty())
                    return RightSide.FindAll(c => !InnerContourCurves.Any(innerLoop => innerLoop.Any(inner => c.AreEqualInAnyDirection(inner))));

                return RightSide;
            }
        }
        public List<Curve> BottomSideWithoutInnerContourLoops
        {
            get
            {
                // Same rule as LeftSideWithoutInnerContourLoops, for the bottom side.
                if (InnerContourCurves.IsNotEmpty() && BottomSide.IsNotEmpty())
                    return BottomSide.FindAll(c => !InnerContourCurves.Any(innerLoop => innerLoop.Any(inner => c.AreEqualInAnyDirection(inner))));

                return BottomSide;
            }
        }
        public List<Curve> TopSideWithoutInnerContourLoops
        {
            get
            {
                // Same rule as LeftSideWithoutInnerContourLoops, for the top side.
                if (InnerContourCurves.IsNotEmpty() && TopSide.IsNotEmpty())
                    return TopSide.FindAll(c => !InnerContourCurves.Any(innerLoop => innerLoop.Any(inner => c.AreEqualInAnyDirection(inner))));

                return TopSide;
            }
        }

        /// <summary>
        /// 1-ST IS GEOMETRY, 2-ND IS POLYGON
        /// </summary>
        private List<Tuple<SimpleProfileModel,AcPolygon>> _closedLoopsOfFace;
        public List<Tuple<SimpleProfileModel, AcPolygon>> ClosedLoopsOfFace
        {
            get 
            { 
                // Built once from InnerClosedLoops, pairing each loop's SimpleProfileModel with an
                // AcPolygon made using PV.Right and PV.Top. When there are no closed loops the
                // field stays null, so the getter returns null and tries again on the next read.
                if(_closedLoopsOfFace == null && !CollectionUtils.IsNullOrEmptyIList(InnerClosedLoops))
                {
                    _closedLoopsOfFace = new List<Tuple<SimpleProfileModel, AcPolygon>>();
                    InnerClosedLoops.ForEach(x => 
                    { 
                        _closedLoopsOfFace.Add(
                            new Tuple<SimpleProfileModel, AcPolygon>(
                                new SimpleProfileModel(x),
                                new AcPolygon(x,PV.Right, PV.Top)
                            )
                        );
                    });    
                }

                return _closedLoopsOfFace;
            }
        }

        private Line _leftToRightLine;
        /// <summary>
        /// Computed from ContourLoop and PV on first read and then cached. A value given through
        /// the setter is kept instead of the computed one.
        /// </summary>
        public Line LeftToRightLine
        {
            get 
            {
                if (_leftToRightLine == null)
                    _leftToRightLine = ProfileCurveUtils.CalculateLeftToRightLineByFaceOriginAndCurves(ContourLoop, PV);

                return _leftToRightLine;
            }
            set => _leftToRightLine = value;
        }
        private Line _bottomToTopLine;
        /// <summary>
        /// Same lazy caching as LeftToRightLine, using the bottom-to-top calculation.
        /// </summary>
        public Line BottomToTopLine
        { 
            get
            {
                if (_bottomToTopLine == null)
                    _bottomToTopLine = ProfileCurveUtils.CalculateBottomToTopLineByFaceOriginAndCurves(ContourLoop, PV);

                return _bottomToTopLine;
            }
            set => _bottomToTopLine = value;
        }

        /// <summary>
        /// Contour and inner curves that create custom profile.
        /// WITHOUT ADDITIONAL CURVES
        /// </summary>
        public List<Curve> AllProfileCurves
        {
            // Flattens the contour and then each inner loop, open ones included, and drops null
            // entries. AdditionalCurves and AdditionalInnerClosedLoops are not added.
            get
            {
                var allCurves = new List<Curve>();
                if (!CollectionUtils.IsNullOrEmptyIList(ContourLoop))
                    allCurves.AddRange(ContourLoop);

                if (!CollectionUtils.IsNullOrEmptyIList(InnerLoops))
                    InnerLoops.ForEach(l => allCurves.AddRange(l));

                allCurves.RemoveAll(x => x == null);

                return allCurves;
            }
        }

        /// <summary>
        /// Contour and inner curves that create custom profile.
        /// WITHOUT ADDITIONAL CURVES
        /// </summary>
        public List<Curve> AllProfileCurvesWithContourStartingFromLeftSideCounterclockwise
        {
            // Same as AllProfileCurves, except that the contour comes in left-side-first
            // counterclockwise contiguous order; inner loops keep their stored order.
            get
            {
                var allCurves = new List<Curve>();
                if (!CollectionUtils.IsNullOrEmptyIList(ContourLoopStartingFromLeftSideCounterclockwise))
                    allCurves.AddRange(ContourLoopStartingFromLeftSideCounterclockwise);

                if (!CollectionUtils.IsNullOrEmptyIList(InnerLoops))
                    InnerLoops.ForEach(l => allCurves.AddRange(l));

                allCurves.RemoveAll(x => x == null);

                return allCurves;
            }
        }

        public List<Curve> AllProfileCurvesStartingFromLeftSideCounterclockwise
        {
            get
            {
                // Unlike the previous property, each inner loop is re-analysed as a profile with
                // the same P and PV, so its curves also come out left-side-first counterclockwise.
                // A loop whose analysis throws or returns null contributes no curves, so some
                // inner curves can be missing from the result.
                List<Curve> allCurves = new List<Curve>();
                if (!CollectionUtils.IsNullOrEmptyIList(ContourLoopStartingFromLeftSideCounterclockwise))
                    allCurves.AddRange(ContourLoopStartingFromLeftSideCounterclockwise);

                if (!CollectionUtils.IsNullOrEmptyIList(InnerLoops))
                    foreach (var l in InnerLoops)
                    {
                        try
                        {
                            ProfileByVectors innerProfile = ProfileByVectorsAnalyzer.GetProfileByVectors(l, P, PV, true);
                            if (innerProfile != null)
                                allCurves.AddRange(innerProfile.ContourLoopStartingFromLeftSideCounterclockwise ?? new List<Curve>());
                        }
                        catch { }
                    }

                allCurves.RemoveAll(x => x == null);

                return allCurves;
            }
        }

        /// <summary>
        /// Kept apart from the profile curves and not included in AllProfileCurves or
        /// ConvertToLoops.
        /// </summary>
        public List<Curve> AdditionalCurves { get; set; } = new List<Curve>();

        /// <summary>
        /// All geometry is assigned through properties after construction; until Profile is set,
        /// the side properties read as null.
        /// </summary>
        public ProfileByVectors()
        {
        }
        #endregion

        public void ApplyTransform(Transform linkedTransform)
        {
            // Moves the stored geometry by the transform in place. Calling it twice applies both
            // transforms, while AppliedTransform keeps only the latest one. Explicitly stored
            // OtherClosedLoops, RoundLoops, InnerContourCurves, AdditionalInnerClosedLoops and
            // AdditionalCurves are not touched here.
            AppliedTransform = linkedTransform;

            PV?.GetTransformTo(linkedTransform);
            Profile?.ApplyTransform(linkedTransform);
            
            if (!CollectionUtils.IsNullOrEmptyIList(_innerLoops))
            {
                // A new list of transformed copies replaces _innerLoops, so lists obtained earlier
                // from InnerLoops keep the old coordinates.
                List<List<Curve>> transformedLoops = new List<List<Curve>>();
                _innerLoops.ForEach(x => transformedLoops.Add(TransformUtils.GetCurvesTransformed(x, linkedTransform)));
                _innerLoops = transformedLoops;
            }

            BP?.ApplyTransform(linkedTransform);

            // A null cache stays null, so the line is computed later from the already transformed
            // ContourLoop. An existing line is transformed rather than recomputed.
            _leftToRightLine = _leftToRightLine?.CreateTransformed(linkedTransform) as Line;
            _bottomToTopLine = _bottomToTopLine?.CreateTransformed(linkedTransform) as Line;
            // Cleared so the polygons are rebuilt from the transformed loops on the next read.
            _closedLoopsOfFace = null;

            // The plane is rebuilt from the transformed origin and normal: OfPoint applies the
            // translation, while OfVector applies only the rotation part.
            if(P != null)
                P = PlaneUtils.NewPlane(
                    linkedTransform.OfPoint(P.Origin),
                    linkedTransform.OfVector(P.Normal));
        }

        #region Analyze Methods
        /// <summary>
        /// Position is UNIQUE -> finds exact match -> This is Left !!! not None
        /// </summary>
        public PositionSide FindCurvePosition(Curve c)
        {
            // Sides are checked in a fixed order (Left, Right, Bottom, Top), and the first side
            // with a curve that matches c within 0.0001 in either direction, or where IsOnCurve
            // holds either way, wins. A curve touching two sides reports the earlier one, and None
            // means no side matched. Profile must not be null.
            if (!CollectionUtils.IsNullOrEmptyIList(Profile.LeftSideCurves) && Profile.LeftSideCurves.Any(x => 
            x.AreEqualInAnyDirection(c, 0.0001) ||
            CurveUtils.IsOnCurve(x, c) ||
            CurveUtils.IsOnCurve(c, x)))
                return PositionSide.Left;

            if (!CollectionUtils.IsNullOrEmptyIList(Profile.RightSideCurves) && Profile.RightSideCurves.Any(x => 
            x.AreEqualInAnyDirection(c, 0.0001) ||
            CurveUtils.IsOnCurve(x, c) ||
            CurveUtils.IsOnCurve(c, x)))
                return PositionSide.Right;

            if (!CollectionUtils.IsNullOrEmptyIList(Profile.BottomCurves) && Profile.BottomCurves.Any(x => 
            x.AreEqualInAnyDirection(c, 0.0001) ||
            CurveUtils.IsOnCurve(x, c) ||
            CurveUtils.IsOnCurve(c, x)))
                return PositionSide.Bottom;

            if (!CollectionUtils.IsNullOrEmptyIList(Profile.TopCurves) && Profile.TopCurves.Any(x => 
            x.AreEqualInAnyDirection(c, 0.0001) ||
            CurveUtils.IsOnCurve(x, c) ||
            CurveUtils.IsOnCurve(c, x)))
                return PositionSide.Top;

            return PositionSide.None;
        }
        #endregion

        #region Get Methods
        public CurveArray ConvertContourCurvesToArray()
        {
            // Appends the sides in the order left, top, right, bottom as stored, skipping empty
            // sides. Curve directions are not changed and continuity is not checked.
            CurveArray contourArray = new CurveArray();

            if (!CollectionUtils.IsNullOrEmptyIList(LeftSide))
                LeftSide.ForEach(c => contourArray.Append(c));

            if (!CollectionUtils.IsNullOrEmptyIList(TopSide))
                TopSide.ForEach(c => contourArray.Append(c));

            if (!CollectionUtils.IsNullOrEmptyIList(RightSide))
                RightSide.ForEach(c => contourArray.Append(c));

            if (!CollectionUtils.IsNullOrEmptyIList(BottomSide))
                BottomSide.ForEach(c => contourArray.Append(c));

            return contourArray;
        }

        /// <summary>
        /// Gets planar face from face preferably from original loops (not merged that can cut arcs in some cases)
        /// </summary>
        public PlanarFace GetFaceForContour(bool includeInnerLoops = true, Document doc = null)
        {
            // Uses the projected contour and, when asked, its closed inner loops, with PV.N passed
            // as the normal. The result is null when no loop could be built or when anything
            // throws, including a null PV.
            PlanarFace f = null;
            try
            {
                //Get original list of loops
                var loops = ConvertToLoops(includeInnerLoops);

                if (!CollectionUtils.IsNullOrEmptyIList(loops))
                    f = CurveExtensions.GetPlanarFace(loops, PV.N, doc);
            }
            catch (Exception)
            {
            }
            return f;
        }

        public Solid GetSolidForContour(XYZ extrusionDir = null, double extrudeDist = 1, bool includeInnerLoops = true)
        {
            // Extrudes the same loops as GetFaceForContour by extrudeDist along extrusionDir, or
            // along PV.N when none is given; any failure returns null.
            Solid s = null;
            try
            {
                //Get original list of loops
                var loops = ConvertToLoops(includeInnerLoops);

                if (!CollectionUtils.IsNullOrEmptyIList(loops))
                    s = CurveExtensions.GetSolid(loops, extrudeDist, extrusionDir ?? PV.N);
            }
            catch (Exception)
            {
            }
            return s;
        }

        private List<CurveLoop> ConvertToLoops(bool includeInnerLoops = true)
        {
            var loops = new List<CurveLoop>();
            try
            {
                // The outer contour goes first. Inner loops are added only when the contour loop
                // was built.
                CurveLoop cl = ConvertToLoop(CurveUtils.GetContiguosCurves(ContourLoopStartingFromLeftSide, shouldSetStartingCurveForUpperEndOfCorner: true));

                if (cl != null)
                {
                    loops.Add(cl);

                    if (includeInnerLoops && !CollectionUtils.IsNullOrEmptyIList(InnerLoops))
                    {
                        // InnerLoops is checked, but only its closed subset is converted, so open
                        // inner curves never become holes; an inner loop that fails to convert is
                        // skipped.
                        foreach (var loop in InnerClosedLoops)
                        {
                            var newCl = ConvertToLoop(loop);
                            if (newCl != null)
                                loops.Add(newCl);
                        }
                    }
                }
            }
            catch {}

            return loops;
        }

        /// <summary>
        /// Projects list curves to CurveLoop
        /// </summary>
        private CurveLoop ConvertToLoop(List<Curve> contourLoop)
        {
            CurveLoop cl = null;
            try
            {
                // Each curve is projected onto P first so that slightly out-of-plane curves still
                // form a planar loop. CurveLoop.Create throws when the curves do not join end to
                // end, and that becomes a null result here.
                cl = CurveLoop.Create(contourLoop
                    .Select(c => CurveUtils.CurveProjectionOnPlane(c, P))
                    .ToList()
                );
            }
            catch(Exception){}

            return cl;
        }
        #endregion

        #region Connect Curves Methods
        public void ConnectCurvesIfPossible()
        {
            // Replaces each non-empty side and each inner loop with the result of
            // ConnectConnectedParallelCurves. Side setters write through to Profile, and the
            // cached LeftToRightLine and BottomToTopLine are not recomputed.
            if (!CollectionUtils.IsNullOrEmptyIList(LeftSide))
                LeftSide = LeftSide.ConnectConnectedParallelCurves();

            if (!CollectionUtils.IsNullOrEmptyIList(TopSide))
                TopSide = TopSide.ConnectConnectedParallelCurves();

            if (!CollectionUtils.IsNullOrEmptyIList(RightSide))
                RightSide = RightSide.ConnectConnectedParallelCurves();

            if (!CollectionUtils.IsNullOrEmptyIList(BottomSide))
                BottomSide = BottomSide.ConnectConnectedParallelCurves();

            if (!CollectionUtils.IsNullOrEmptyIList(InnerLoops))
            {
                List<List<Curve>> connectedList = new List<List<Curve>>();
                foreach (List<Curve> loop in InnerLoops)
                    connectedList.Add(loop.ConnectConnectedParallelCurves());
                // Assigned through the setter so that ClosedLoopsOfFace is reset.
                InnerLoops = connectedList;
            }
        }
        #endregion

        #region Make methods for manipulation
        public void MakeInnerLoopsGoFromBottomIfPossible()
        {
            if (!CollectionUtils.IsNullOrEmptyIList(InnerLoops))
            {
                for (int i = 0; i < InnerLoops.Count; i++)
                {
                    try
                    {
                        // Only loops that contain no Arc are re-analysed; each one is replaced by
                        // the ContourLoop of its own profile. Loops whose analysis throws or
                        // returns null stay unchanged.
                        if (InnerLoops[i].All(c => !(c is Arc)))
                        {
                            ProfileByVectors profile = ProfileByVectorsAnalyzer.GetProfileByVectors(InnerLoops[i], P, PV, true);
                            if (profile != null)
                                InnerLoops[i] = profile.ContourLoop;
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region Methods
        public List<Curve> GetSideCurvesByBoundingPosition(BoundingPlanePosition position)
        {
            List<Curve> curves = null;
            try
            {
                // Returns a new list holding the same curve objects, so callers can add or remove
                // entries without changing the profile. Front, Back, None and a null side give
                // null.
                switch (position)
                {
                    case BoundingPlanePosition.Left:
                        curves = LeftSide?.Select(x => x)?.ToList();
                        break;
                    case BoundingPlanePosition.Right:
                        curves = RightSide?.Select(x => x).ToList();
                        break;
                    case BoundingPlanePosition.Top:
                        curves = TopSide?.Select(x => x).ToList();
                        break;
                    case BoundingPlanePosition.Bottom:
                        curves = BottomSide?.Select(x => x).ToList();
                        break;
                }
            }
            catch { }
            return curves;
        }

        public void GetBoundingSidesForBoundingPosition(BoundingPlanePosition position, ref BoundingPlanePosition onLeft, ref BoundingPlanePosition onRight)
        {
            try
            {
                // Example: Top gives Left as onLeft and Right as onRight, while Bottom gives them
                // swapped. For any other position, both ref arguments keep their incoming values.
                switch (position)
                {
                    case BoundingPlanePosition.Left:
                        onLeft = BoundingPlanePosition.Top;
                        onRight = BoundingPlanePosition.Bottom;
                        break;
                    case BoundingPlanePosition.Right:
                        onLeft = BoundingPlanePosition.Bottom;
                        onRight = BoundingPlanePosition.Top;
                        break;
                    case BoundingPlanePosition.Top:
                        onLeft = BoundingPlanePosition.Left;
                        onRight = BoundingPlanePosition.Right;
                        break;
                    case BoundingPlanePosition.Bottom:
                        onLeft = BoundingPlanePosition.Right;
                        onRight = BoundingPlanePosition.Left;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns opposite side for bounding planes
        /// </summary>
        public BoundingPlanePosition GetOppositeBoundingPosition(BoundingPlanePosition position)
        {
            BoundingPlanePosition opposite = BoundingPlanePosition.None;
            try
            {
                // Front and Back are paired as well; any other value yields None.
                switch (position)
                {
                    case BoundingPlanePosition.Left:
                        opposite = BoundingPlanePosition.Right;
                        break;
                    case BoundingPlanePosition.Right:
                        opposite = BoundingPlanePosition.Left;
                        break;
                    case BoundingPlanePosition.Bottom:
                        opposite = BoundingPlanePosition.Top;
                        break;
                    case BoundingPlanePosition.Top:
                        opposite = BoundingPlanePosition.Bottom;
                        break;
                    case BoundingPlanePosition.Back:
                        opposite = BoundingPlanePosition.Front;
                        break;
                    case BoundingPlanePosition.Front:
                        opposite = BoundingPlanePosition.Back;
                        break;
                }
            }
            catch { }
            return opposite;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clears side from profile
        /// </summary>
        public void ClearSide(BoundingPlanePosition side)
        {
            // Empties the profile's list in place instead of replacing it, so a list previously
            // returned by LeftSide and the other side properties is emptied too, while copies from
            // GetSideCurvesByBoundingPosition are not. Profile must not be null, and positions
            // other than the four sides do nothing.
            switch (side)
            {
                case BoundingPlanePosition.Left:
                    Profile.LeftSideCurves?.Clear();
                    break;
                case BoundingPlanePosition.Right:
                    Profile.RightSideCurves?.Clear();
                    break;
                case BoundingPlanePosition.Bottom:
                    Profile.BottomCurves?.Clear();
                    break;
                case BoundingPlanePosition.Top:
                    Profile.TopCurves?.Clear();
                    break;
            }
        }
        #endregion
    }
}
