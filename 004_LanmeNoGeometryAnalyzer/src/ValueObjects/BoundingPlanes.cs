/*
 * Holds six bounding planes (Left, Right, Top, Bottom, Front, Back from the base class) around a
 * piece of geometry and answers geometric questions against them. It finds which plane a normal,
 * point, face or curve belongs to, whether points and curves lie inside, and where curves cross
 * the planes. Edge and center lines are built lazily by CalculateBoundingSideLines from Front/Back
 * crossed with Top/Bottom and clipped by Left and Right. They are cached until ApplyTransform or
 * OffsetPlane clears them. Top and Bottom act as the fence sides, Front as the top side and Back
 * as the table side, and lookups map planes to CutPosition values on that basis. Many queries skip
 * null planes and swallow exceptions, returning null, false or an empty result instead.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.ValueObjects;

public class BoundingPlanes : BoundingPlanesBase
{
    /// <summary>
    /// Optional overrides for distance measuring; while null, the public properties fall back to
    /// Left and Right, so measuring runs from Left to Right by default.
    /// </summary>
    private Plane _startPlaneForDistance;
    private Plane _endPlaneForDistance;

    /// <summary>
    /// Caches filled by CalculateBoundingSideLines (edge and center lines) and by the CenterLOn*
    /// getters (projections of CenterL); ClearCachedLines resets every one of them after the planes
    /// move.
    /// </summary>
    private Line _tableFenceL = null;
    private Line _tableFenceOpositeL = null;
    private Line _boardTopFenceL = null;
    private Line _boardTopOpositeFenceL = null;
    private Curve _centerL = null;
    private Curve _centerH = null;
    private Curve _centerW = null;
    private Curve _centerLOnFence = null;
    private Curve _centerLOnFenceOp = null;
    private Curve _centerLOnTable = null;
    private Curve _centerLOnTop = null;

    /// <summary>
    /// Assigning null restores the fallback to the current Left plane rather than storing a null
    /// start plane.
    /// </summary>
    public Plane StartPlaneForDistance { get 
        {
            if (_startPlaneForDistance == null)
            {
                return Left;
            }
            return _startPlaneForDistance; 
        } 
        set => _startPlaneForDistance = value; 
    }
    public Plane EndPlaneForDistance { get 
        {
            if (_endPlaneForDistance == null)
            {
                return Right;
            }
            return _endPlaneForDistance;
        }
        set => _endPlaneForDistance = value; 
    }
    /// <summary>
    /// Only SetStartPlaneAsLeft and SetStartPlaneAsRight keep this in step with the start plane;
    /// assigning StartPlaneForDistance directly does not update it.
    /// </summary>
    public CutPosition StartPlanePosition = CutPosition.Left;


    /// <summary>
    /// Role aliases used throughout: the fence side is Top and its opposite Bottom, the top side is
    /// Front and the table side is Back. CutPosition follows the same mapping (FenceSide=Top,
    /// FenceOpSide=Bottom, TopSide=Front, TableSide=Back).
    /// </summary>
    public Plane FenceSide { get => Top; }
    public Plane FenceSideOp { get => Bottom; }
    public Plane TopSide { get => Front; }
    public Plane TableSide { get => Back; }
    public XYZ BLP { get; set; }
    public XYZ BRP { get; set; }
    public XYZ TLP { get; set; }
    public XYZ TRP { get; set; }

    /// <summary>
    /// Set only by ApplyTransform, to the last transform passed in; TransformPlanes and OffsetPlane
    /// leave it unchanged.
    /// </summary>
    public Transform AppliedTransform { get; set; }
    /// <summary>
    /// Built fresh on every read in the fixed order Left, Right, Top, Bottom, Front, Back, skipping
    /// null planes. Loops and first-match searches over it follow that order, and it has fewer than
    /// six entries when planes are missing.
    /// </summary>
    public List<Plane> AllPlanes
    {
        get
        {
            List<Plane> ret = new();
            if (Left != null)
            {
                ret.Add(Left);
            }
            if (Right != null)
            {
                ret.Add(Right);
            }
            if (Top != null)
            {
                ret.Add(Top);
            }
            if (Bottom != null)
            {
                ret.Add(Bottom);
            }
            if (Front != null)
            {
                ret.Add(Front);
            }
            if (Back != null)
            {
                ret.Add(Back);
            }
            return ret;
        }
    }

    /// <summary>
    /// The four planes other than Left and Right, in order Top, Bottom, Front, Back;
    /// FindNearestSidePlaneToPoint and FindPlaneByIntersectionAndDistance rely on this order for
    /// tie-breaking.
    /// </summary>
    public List<Plane> SidePlanes
    {
        get
        {
            List<Plane> ret = new();
            if (Top != null)
            {
                ret.Add(Top);
            }
            if (Bottom != null)
            {
                ret.Add(Bottom);
            }
            if (Front != null)
            {
                ret.Add(Front);
            }
            if (Back != null)
            {
                ret.Add(Back);
            }
            return ret;
        }
    }

    /// <summary>
    /// Only the Top/Bottom pair, i.e. the fence side and its opposite.
    /// </summary>
    public List<Plane> FenceSidePlanes
    {
        get
        {
            List<Plane> ret = new();
            if (Top != null)
            {
                ret.Add(Top);
            }
            if (Bottom != null)
            {
                ret.Add(Bottom);
            }
            return ret;
        }
    }

    /// <summary>
    /// Only the Front/Back pair, i.e. the top side and the table side.
    /// </summary>
    public List<Plane> TableSidePlanes
    {
        get
        {
            List<Plane> ret = new();
            if (Front != null)
            {
                ret.Add(Front);
            }
            if (Back != null)
            {
                ret.Add(Back);
            }
            return ret;
        }
    }

    /// <summary>
    /// Sipka smerujuca k zadnej doske pod plotom od prednej dosky
    /// Parenie postavene nazad - spodok na strane stola na plot  - end - start - normalizacia
    /// </summary>
    public Line TableFenceL
    {
        // Lazy read: with an empty cache the full CalculateBoundingSideLines runs and fills all
        // seven edge and center caches at once. If that yields nothing, the field stays null and
        // every later read of any of these properties retries the whole calculation.
        get 
        {
            if (_tableFenceL == null)
            {
                CalculateBoundingSideLines();
            }
            return _tableFenceL;
        }
        private set => _tableFenceL = value; 
    }

    /// <summary>
    /// Sipka smerujuca k zadnej doske pod plotom od prednej dosky
    /// Parenie postavene nazad - spodok na strane plotu na stol  - end - start - normalizacia
    /// </summary>
    public Line TableFenceOpositeL
    {
        get
        {
            if (_tableFenceOpositeL == null)
            {
                CalculateBoundingSideLines();
            }
            return _tableFenceOpositeL;
        }
        private set => _tableFenceOpositeL = value;
    }

    /// <summary>
    /// Sipka smerujuca k prednej doske od plota
    /// Parenie postavene nazad - vrch na strane plotu - end - start - normalizacia
    /// </summary>
    public Line BoardTopFenceL
    {
        get
        {
            if (_boardTopFenceL == null)
            {
                CalculateBoundingSideLines();
            }
            return _boardTopFenceL;
        }
        private set => _boardTopFenceL = value;
    }

    /// <summary>
    /// Sipka smerujuca k prednej doske od plota
    /// Parenie postavene nazad - vrch na strane stolu - end - start - normalizacia 
    /// </summary>
    public Line BoardTopOpositeFenceL
    {
        get
        {
            if (_boardTopOpositeFenceL == null)
            {
                CalculateBoundingSideLines();
            }
            return _boardTopOpositeFenceL;
        }
        private set => _boardTopOpositeFenceL = value;
    }

    /// <summary>
    /// Sipka v strede boundings smerom na tabulu
    /// </summary>
    public Curve CenterL
    {
        // Comes from the same single calculation as the edge lines; see CalculateBoundingSideLines
        // for how the mean points are chosen.
        get
        {
            if (_centerL == null)
            {
                CalculateBoundingSideLines();
            }
            return _centerL;
        }
        private set => _centerL = value;
    }

    /// <summary>
    /// Sipka v strede boundings smerom po vyske tabule
    /// </summary>
    public Curve CenterH
    {
        get
        {
            if (_centerH == null)
            {
                CalculateBoundingSideLines();
            }
            return _centerH;
        }
        private set => _centerH = value;
    }

    /// <summary>
    /// Sipka v strede boundings smerom po sirke
    /// </summary>
    public Curve CenterW
    {
        get
        {
            if (_centerW == null)
            {
                CalculateBoundingSideLines();
            }
            return _centerW;
        }
        private set => _centerW = value;
    }

    /// <summary>
    /// Projects CenterL onto the fence side (Top) and caches the result. Reading it forces CenterL
    /// first, which may trigger the side-line calculation; if CenterL is still null, the projection
    /// call receives null.
    /// </summary>
    public Curve CenterLOnFence
    {
        get
        {
            if (_centerLOnFence == null)
            {
                _centerLOnFence = ProjectionUtils.CurveProjectionOnPlane(CenterL, FenceSide);
            }
            return _centerLOnFence;
        }
        private set => _centerLOnFence = value;
    }

    public Curve CenterLOnFenceOp
    {
        get
        {
            if (_centerLOnFenceOp == null)
            {
                _centerLOnFenceOp = ProjectionUtils.CurveProjectionOnPlane(CenterL, FenceSideOp);
            }
            return _centerLOnFenceOp;
        }
        private set => _centerLOnFenceOp = value;
    }
    /// <summary>
    /// Same lazy projection, onto the table side (Back); CenterLOnTop below uses Front and
    /// CenterLOnFenceOp uses Bottom.
    /// </summary>
    public Curve CenterLOnTable
    {
        get
        {
            if (_centerLOnTable == null)
            {
                _centerLOnTable = ProjectionUtils.CurveProjectionOnPlane(CenterL, TableSide);
            }
            return _centerLOnTable;
        }
        private set => _centerLOnTable = value;
    }
    public Curve CenterLOnTop
    {
        get
        {
            if (_centerLOnTop == null)
            {
                _centerLOnTop = ProjectionUtils.CurveProjectionOnPlane(CenterL, TopSide);
            }
            return _centerLOnTop;
        }
        private set => _centerLOnTop = value;
    }


    /// <summary>
    /// The null test reads each getter, and each getter already runs the calculation when its own
    /// cache is empty, so one attempt has always been made before the list is built. Entries can
    /// still be null when the planes do not meet. Order is Back-Top, Back-Bottom, Front-Top,
    /// Front-Bottom.
    /// </summary>
    public List<Curve> BoundarySideLines
    {
        get
        {
            if (TableFenceL == null && TableFenceOpositeL == null && BoardTopFenceL == null && BoardTopOpositeFenceL == null)
            {
                CalculateBoundingSideLines();
            }
            return new List<Curve>() { TableFenceL, TableFenceOpositeL, BoardTopFenceL, BoardTopOpositeFenceL };
        }
    }

    /// <summary>
    /// Appends the four projections of CenterL onto Back, Top, Bottom and Front after the four
    /// edges, giving eight entries, any of which may be null.
    /// </summary>
    public List<Curve> BoundarySideLinesIncludingCenterLines
    {
        get
        {
            if (TableFenceL == null && TableFenceOpositeL == null && BoardTopFenceL == null && BoardTopOpositeFenceL == null)
            {
                CalculateBoundingSideLines();
            }
            return new List<Curve>() { TableFenceL, TableFenceOpositeL, BoardTopFenceL, BoardTopOpositeFenceL, CenterLOnTable, CenterLOnFence, CenterLOnFenceOp, CenterLOnTop };
        }
    }

    /// <summary>
    /// True only when all six planes are set; the constructor lets Front and Back default to null,
    /// so a four-plane instance reports false.
    /// </summary>
    public bool NotEmpty { get
        {
            return Left != null && Right != null && Top != null && Bottom != null && Front != null & Back != null;
        }
    }

    public BoundingPlanes() : base() { }
    /// <summary>
    /// Front and Back are optional here; many members check them for null, but
    /// CalculateBoundingSideLines produces nothing without them.
    /// </summary>
    public BoundingPlanes(Plane left, Plane right, Plane top, Plane bottom, Plane front = null, Plane back = null):base(left, right, top, bottom, front, back) { }

    /// <summary>
    /// Intersects Back and Front with Top and Bottom to get four unbounded edge lines, then clips
    /// each between Left and Right into a bound segment running from the Left end to the Right end.
    /// Example: back_top_ext meets Left at back_top_left and Right at back_top_right, which become
    /// the start and end of TableFenceL. Any exception is swallowed, leaving whichever caches were
    /// assigned before it set and the rest null, so their getters retry later.
    /// </summary>
    public void CalculateBoundingSideLines()
    {
        try
        {
            
            Line back_top_ext = IntersectionUtils.PlanePlaneIntersection(Back, Top);
            Line back_bottom_ext = IntersectionUtils.PlanePlaneIntersection(Back, Bottom);
            Line front_top_ext = IntersectionUtils.PlanePlaneIntersection(Front, Top);
            Line front_bottom_ext = IntersectionUtils.PlanePlaneIntersection(Front, Bottom);
            // If any pair is parallel its intersection is null and nothing is assigned, so every
            // cache stays null.
            if (back_top_ext != null && back_bottom_ext != null && front_top_ext != null && front_bottom_ext != null)
            {
                // Each of these eight corner points is where an edge line meets Left or Right;
                // they feed both the edge segments and the mean points below.
                XYZ back_top_left = IntersectionUtils.CurvePlaneIntersection(back_top_ext, Left, true);
                XYZ back_top_right = IntersectionUtils.CurvePlaneIntersection(back_top_ext, Right, true);
                _tableFenceL = LineUtils.NewLineBound(back_top_left, back_top_right);


                XYZ back_bottom_left = IntersectionUtils.CurvePlaneIntersection(back_bottom_ext, Left, true);
                XYZ back_bottom_right = IntersectionUtils.CurvePlaneIntersection(back_bottom_ext, Right, true);
                _tableFenceOpositeL = LineUtils.NewLineBound(back_bottom_left, back_bottom_right);

                XYZ front_top_left = IntersectionUtils.CurvePlaneIntersection(front_top_ext, Left, true);
                XYZ front_top_right = IntersectionUtils.CurvePlaneIntersection(front_top_ext, Right, true);
                _boardTopFenceL = LineUtils.NewLineBound(front_top_left, front_top_right);

                XYZ front_bottom_left = IntersectionUtils.CurvePlaneIntersection(front_bottom_ext, Left, true);
                XYZ front_bottom_right = IntersectionUtils.CurvePlaneIntersection(front_bottom_ext, Right, true);
                _boardTopOpositeFenceL = LineUtils.NewLineBound(front_bottom_left, front_bottom_right);

                // CenterL joins the mean of the four Left-end corners to the mean of the four
                // Right-end corners, so it runs Left to Right through the middle of the box.
                XYZ center_fence_left = PointUtils.GetMeanPoint(new List<XYZ>() { back_top_left, back_bottom_left, front_top_left, front_bottom_left });
                XYZ center_fence_right = PointUtils.GetMeanPoint(new List<XYZ>() { back_top_right, back_bottom_right, front_top_right, front_bottom_right });
                _centerL = LineUtils.NewLineBound(center_fence_left, center_fence_right);

                // CenterH joins the mean of the four Back corners to the mean of the four Front
                // corners, running from Back to Front through the middle.
                XYZ h_center_left = PointUtils.GetMeanPoint(new List<XYZ>() { back_top_left, back_top_right, back_bottom_right, back_bottom_left });
                XYZ h_center_right = PointUtils.GetMeanPoint(new List<XYZ>() { front_top_left, front_top_right, front_bottom_right, front_bottom_left });
                _centerH = LineUtils.NewLineBound(h_center_left, h_center_right);

                // CenterW joins the mean of the four corners on the Top edges to the mean of the
                // four on the Bottom edges, running from Top to Bottom.
                XYZ w_center_left = PointUtils.GetMeanPoint(new List<XYZ>() { back_top_left, front_top_left, back_top_right, front_top_right });
                XYZ w_center_right = PointUtils.GetMeanPoint(new List<XYZ>() { back_bottom_left, front_bottom_left, front_bottom_right, back_bottom_right });
                _centerW = LineUtils.NewLineBound(w_center_left, w_center_right);
            }
        }
        catch { }
    }

    /// <summary>
    /// Draws each plane's normal at its origin through DrawUtils, using the given offset, then
    /// regenerates the document so the drawn elements appear. Every plane is dereferenced without a
    /// null check, so all six must be set.
    /// </summary>
    public void DrawPlanes(Document doc, double offset = 0.0d)
    {
        DrawUtils.DrawVector(doc, Left.Origin, Left.Normal, offset);

        DrawUtils.DrawVector(doc, Right.Origin, Right.Normal, offset);
        DrawUtils.DrawVector(doc, Right.Origin, Right.Normal, offset);

        DrawUtils.DrawVector(doc, TableSide.Origin, TableSide.Normal, offset);
        DrawUtils.DrawVector(doc, TableSide.Origin, TableSide.Normal, offset);
        DrawUtils.DrawVector(doc, TableSide.Origin, TableSide.Normal, offset);

        DrawUtils.DrawVector(doc, TopSide.Origin, TopSide.Normal, offset);
        DrawUtils.DrawVector(doc, TopSide.Origin, TopSide.Normal, offset);
        DrawUtils.DrawVector(doc, TopSide.Origin, TopSide.Normal, offset);
        DrawUtils.DrawVector(doc, TopSide.Origin, TopSide.Normal, offset);

        DrawUtils.DrawVector(doc, FenceSideOp.Origin, FenceSideOp.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSideOp.Origin, FenceSideOp.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSideOp.Origin, FenceSideOp.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSideOp.Origin, FenceSideOp.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSideOp.Origin, FenceSideOp.Normal, offset);

        DrawUtils.DrawVector(doc, FenceSide.Origin, FenceSide.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSide.Origin, FenceSide.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSide.Origin, FenceSide.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSide.Origin, FenceSide.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSide.Origin, FenceSide.Normal, offset);
        DrawUtils.DrawVector(doc, FenceSide.Origin, FenceSide.Normal, offset);

        doc.Regenerate();
    }

    /// <summary>
    /// Runs LineLiesOnThePlane against all six planes with the given tolerance and stops at the
    /// first match; planes are passed to PlaneUtils without a null check here.
    /// </summary>
    public bool LiesOnAnyPlane(Curve c, double tolerance = 0.001)
    {
        return PlaneUtils.LineLiesOnThePlane(Left, c, tolerance) ||
        PlaneUtils.LineLiesOnThePlane(Right, c, tolerance) ||
        PlaneUtils.LineLiesOnThePlane(Back, c, tolerance) ||
        PlaneUtils.LineLiesOnThePlane(Front, c, tolerance) ||
        PlaneUtils.LineLiesOnThePlane(Bottom, c, tolerance) ||
        PlaneUtils.LineLiesOnThePlane(Top, c, tolerance);
    }

    /// <summary>
    /// Tests Left, Right, Bottom and Top only (Front and Back are not checked) and uses PlaneUtils'
    /// default tolerance rather than a parameter.
    /// </summary>
    public bool LiesOnAnySidePlane(Curve c)
    {
        return PlaneUtils.LineLiesOnThePlane(Left, c) ||
        PlaneUtils.LineLiesOnThePlane(Right, c) ||
        PlaneUtils.LineLiesOnThePlane(Bottom, c) ||
        PlaneUtils.LineLiesOnThePlane(Top, c);
    }

    /// <summary>
    /// Returns true when IsCurveOnPlaneByAtleasOneEndPoint holds for any of the six planes, so a
    /// curve touching one plane with a single endpoint already counts.
    /// </summary>
    public bool LiesCompletely(Curve c, double tolerance = 0.001)
    {
        return PlaneUtils.IsCurveOnPlaneByAtleasOneEndPoint(Left, c, tolerance) ||
        PlaneUtils.IsCurveOnPlaneByAtleasOneEndPoint(Right, c, tolerance) ||
        PlaneUtils.IsCurveOnPlaneByAtleasOneEndPoint(Back, c, tolerance) ||
        PlaneUtils.IsCurveOnPlaneByAtleasOneEndPoint(Front, c, tolerance) ||
        PlaneUtils.IsCurveOnPlaneByAtleasOneEndPoint(Bottom, c, tolerance) ||
        PlaneUtils.IsCurveOnPlaneByAtleasOneEndPoint(Top, c, tolerance);
    }


    /// <summary>
    /// Same four planes as LiesOnAnySidePlane (Left, Right, Bottom, Top), but tested with
    /// IsCurveOnPlane at its default tolerance.
    /// </summary>
    public bool LiesCompletelyOnSidePlane(Curve c)
    {
        return PlaneUtils.IsCurveOnPlane(Left, c) || PlaneUtils.IsCurveOnPlane(Right, c) || PlaneUtils.IsCurveOnPlane(Bottom, c) || PlaneUtils.IsCurveOnPlane(Top, c);
    }

    /// <summary>
    /// Finds the two planes flanking onPlane, intersects l with each, and returns the segment
    /// between the two crossings. The result is null when l is null, when either flanking plane is
    /// missing, when either crossing is missing or outside the box, or when the crossings are no
    /// more than shortCurveTolerance apart. Example: crossings 0.5 apart with shortCurveTolerance
    /// 1.0 give null. Exceptions also give null.
    /// </summary>
    public Line TrimCurveBySidePlanes(Line l, Plane onPlane, double shortCurveTolerance)
    {
        Line res = null;
        try
        {
            if (l != null)
            {
                Plane secondPlane = null;
                Plane thirdPlane = null;
                FindLeftRightSidePlanesForCutPossition(onPlane, ref secondPlane, ref thirdPlane);
                if (secondPlane != null && thirdPlane != null)
                {
                    XYZ firstIntersectionPoints = IntersectionUtils.CurvePlaneIntersection(l, secondPlane, true);
                    XYZ 
                        secondIntersectionPoints = IntersectionUtils.CurvePlaneIntersection(l, thirdPlane, true);
                    // Both crossings must pass IsPointInside with its defaults, so a crossing
                    // beyond any of the six planes, allowing for that method's threshold, rejects
                    // the whole segment.
                    if (firstIntersectionPoints != null && secondIntersectionPoints != null && firstIntersectionPoints.DistanceTo(secondIntersectionPoints)>shortCurveTolerance && IsPointInside(firstIntersectionPoints) && IsPointInside(secondIntersectionPoints))
                    {
                        res = LineUtils.NewLineBound(firstIntersectionPoints, secondIntersectionPoints);
                    }
                }
            }
        }
        catch { }
        return res;
    }

    /// <summary>
    /// Sets position through FindPositionByNormal, then searches the planes. Both use the same
    /// 0.0001 comparison and the same null checks, so position is None exactly when the returned
    /// plane is null.
    /// </summary>
    public Plane FindPlaneByNormal(XYZ normal, ref CutPosition position)
    {
        position = FindPositionByNormal(normal);
        return FindPlaneByNormal(normal);
    }

    /// <summary>
    /// Matches by direction: a normal opposite to a plane's normal does not match it. Planes are
    /// checked in order Left, Right, Top, Bottom, Front, Back and the first hit is returned;
    /// onlySide skips Left and Right.
    /// </summary>
    public Plane FindPlaneByNormal(XYZ normal, bool onlySide = false)
    {
        if (normal != null)
        {
            if(!onlySide)
            {
                if (Left != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Left.Normal, normal, 0.0001))
                {
                    return Left;
                }
                if (Right != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Right.Normal, normal, 0.0001))
                {
                    return Right;
                }
            }
            if (Top != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Top.Normal, normal, 0.0001))
            {
                return Top;
            }
            if (Bottom != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Bottom.Normal, normal, 0.0001))
            {
                return Bottom;
            }
            if (Front != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Front.Normal, normal, 0.0001))
            {
                return Front;
            }
            if (Back != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Back.Normal, normal, 0.0001))
            {
                return Back;
            }
        }
        return null;

    }

    /// <summary>
    /// For a fence-side cut (Top or Bottom) returns the Front/Back pair; for a top-side or
    /// table-side cut (Front or Back) returns the Top/Bottom pair. For Left, Right or None, p1 and
    /// p2 keep the values passed in.
    /// </summary>
    public void GetCrossMessPlanes(CutPosition position, ref Plane p1, ref Plane p2)
    {
        if (position == CutPosition.FenceSide || position == CutPosition.FenceOpSide)
        {
            p1 = Front;
            p2 = Back;
        }
        else if(position == CutPosition.TopSide || position == CutPosition.TableSide)
        {
            p1 = Top;
            p2 = Bottom;
        }
    }

    /// <summary>
    /// Tries the side planes in fixed priority Bottom, Top, Back, Front and stops at the first one
    /// that claims a face. A face qualifies if it lies on the plane, or failing that if its point C
    /// is in front of the plane and within PlaneUtils.TRESHOLD of it. The Any test only gates the
    /// search: it accepts a C in front at any distance, so a plane can pass the gate, find no face,
    /// and fall through to the next plane. Results map Bottom to FenceOpSide, Top to FenceSide,
    /// Back to TableSide and Front to TopSide. On exception or no match all outputs keep their
    /// reset values and false is returned.
    /// </summary>
    public bool FaceIsOnSidePlane(List<FaceInfo> faces, out FaceInfo fI, out Plane p, out CutPosition position)
    {
        fI = null;
        p = null;
        position = CutPosition.None;
        try
        {
            if (Bottom != null)
            {
                if (faces.Any(x => PlaneUtils.IsFaceOnPlane(x.F, Bottom, false)) || faces.Any(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Bottom, false)))
                {
                    
                    fI = faces.Find(x => PlaneUtils.IsFaceOnPlane(x.F, Bottom, false));
                    if (fI == null)
                    {
                        fI = faces.Find(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Bottom, false) && ProjectionUtils.PointProjectionOnPlane(Bottom, x.C).DistanceTo(x.C) < PlaneUtils.TRESHOLD);
                    }
                    if (fI != null)
                    {
                        position = CutPosition.FenceOpSide;
                        p = Bottom;
                        return true;
                    }
                }
            }
            if (Top != null)
            {
                if (faces.Any(x => PlaneUtils.IsFaceOnPlane(x.F, Top, false)) || faces.Any(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Top, false)))
                {
                    
                    fI = faces.Find(x => PlaneUtils.IsFaceOnPlane(x.F, Top, false));
                    if (fI == null)
                    {
                        fI = faces.Find(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Top, false) && ProjectionUtils.PointProjectionOnPlane(Top, x.C).DistanceTo(x.C) < PlaneUtils.TRESHOLD);
                    }
                    if (fI != null)
                    {
                        position = CutPosition.FenceSide;
                        p = Top;
                        return true;
                    }
                }
            }
            if (Back != null)
            {
                if (faces.Any(x => PlaneUtils.IsFaceOnPlane(x.F, Back, false)) || faces.Any(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Back, false)))
                {
                    
                    fI = faces.Find(x => PlaneUtils.IsFaceOnPlane(x.F, Back, false));
                    if (fI == null)
                    {
                        fI = faces.Find(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Back, false) && ProjectionUtils.PointProjectionOnPlane(Back, x.C).DistanceTo(x.C) < PlaneUtils.TRESHOLD);
                    }
                    if (fI != null)
                    {
                        position = CutPosition.TableSide;
                        p = Back;
                        return true;
                    }
                }
            }
            if (Front != null)
            {
                if (faces.Any(x => PlaneUtils.IsFaceOnPlane(x.F, Front, false)) || faces.Any(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Front, false)))
                {
                    
                    fI = faces.Find(x => PlaneUtils.IsFaceOnPlane(x.F, Front, false));
                    if (fI == null)
                    {
                        fI = faces.Find(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x.C, Front, false) && ProjectionUtils.PointProjectionOnPlane(Front, x.C).DistanceTo(x.C) < PlaneUtils.TRESHOLD);
                    }
                    if (fI != null)
                    {
                        position = CutPosition.TopSide;
                        p = Front;
                        return true;
                    }
                }
            }
        }
        catch { }
        return false;
    }

    /// <summary>
    /// Unlike the list overload, this one tests all six planes including Left and Right, uses only
    /// IsFaceOnPlane, and reports no plane or position; exceptions give false.
    /// </summary>
    public bool FaceIsOnSidePlane(FaceInfo f)
    {
        try
        {
            if (Bottom != null)
            {
                if (PlaneUtils.IsFaceOnPlane(f.F, Bottom, false))
                {
                    return true;
                }
            }
            if (Top != null)
            {
                if (PlaneUtils.IsFaceOnPlane(f.F, Top, false))
                {
                    return true;
                }
            }
            if (Back != null)
            {
                if (PlaneUtils.IsFaceOnPlane(f.F, Back, false))
                {
                    return true;
                }
            }
            if (Front != null)
            {
                if (PlaneUtils.IsFaceOnPlane(f.F, Front, false))
                {
                    return true;
                }
            }
            if (Left != null)
            {
                if (PlaneUtils.IsFaceOnPlane(f.F, Left, false))
                {
                    return true;
                }
            }
            if (Right != null)
            {
                if (PlaneUtils.IsFaceOnPlane(f.F, Right, false))
                {
                    return true;
                }
            }
        } catch { }
        return false;
    }

    /// <summary>
    /// Collects one tuple per plane that hitTest crosses, tagged with that plane's CutPosition, in
    /// order Left, Right, Top, Bottom, Front, Back. With includeOnlyIntersectionsInsideBoundig,
    /// crossings that fail IsPointInside (given checkOnPlane) are dropped; onlySidePlanes skips
    /// Left and Right. An empty list means no qualifying crossing.
    /// </summary>
    public List<Tuple<CutPosition, Plane, XYZ>> FindIntersectingPlanes(Curve hitTest, bool includeOnlyIntersectionsInsideBoundig = false, bool checkOnPlane = true, bool onlySidePlanes = false)
    {
        List<Tuple<CutPosition, Plane, XYZ>> ret = new();
        if (!onlySidePlanes)
        {
            if (Left != null)
            {
                XYZ intersection = IntersectionUtils.CurvePlaneIntersection(hitTest, Left, false);
                if (intersection != null)
                {
                    if(!includeOnlyIntersectionsInsideBoundig || IsPointInside(intersection, checkOnPlane))
                    {
                        ret.Add(Tuple.Create(CutPosition.Left, Left, intersection));
                    }
                }
            }
            if (Right != null)
            {
                XYZ intersection = IntersectionUtils.CurvePlaneIntersection(hitTest, Right, false);
                if (intersection != null)
                {
                    if (!includeOnlyIntersectionsInsideBoundig || IsPointInside(intersection, checkOnPlane))
                    {
                        ret.Add(Tuple.Create(CutPosition.Right, Right, intersection));
                    }
                }
            }
        }
        if (Top != null)
        {
            XYZ intersection = IntersectionUtils.CurvePlaneIntersection(hitTest, Top, false);
            if (intersection != null)
            {
                if (!includeOnlyIntersectionsInsideBoundig || IsPointInside(intersection, checkOnPlane))
                {

                    ret.Add(Tuple.Create(CutPosition.FenceSide, Top, intersection));
                }
            }
        }
        if (Bottom != null)
        {
            XYZ intersection = IntersectionUtils.CurvePlaneIntersection(hitTest, Bottom, false);
            if (intersection != null)
            {
                if (!includeOnlyIntersectionsInsideBoundig || IsPointInside(intersection, checkOnPlane))
                {

                    ret.Add(Tuple.Create(CutPosition.FenceOpSide, Bottom, intersection));
                }
            }
        }
        if (Front != null)
        {
            XYZ intersection = IntersectionUtils.CurvePlaneIntersection(hitTest, Front, false);
            if (intersection != null)
            {
                if (!includeOnlyIntersectionsInsideBoundig || IsPointInside(intersection, checkOnPlane))
                {

                    ret.Add(Tuple.Create(CutPosition.TopSide, Front, intersection));
                }
            }
        }
        if (Back != null)
        {
            XYZ intersection = IntersectionUtils.CurvePlaneIntersection(hitTest, Back, false);
            if (intersection != null)
            {
                if (!includeOnlyIntersectionsInsideBoundig || IsPointInside(intersection, checkOnPlane))
                {
                    ret.Add(Tuple.Create(CutPosition.TableSide, Back, intersection));
                }
            }
        }
        return ret;

    }
    /// <summary>
    /// Unlike LiesOnAnySidePlane, this tests Back, Front, Bottom and Top, the same four as
    /// SidePlanes, using IsCurveOnPlane.
    /// </summary>
    public bool LineLiesOnSidePlane(Curve c)
    {
        return PlaneUtils.IsCurveOnPlane(Back, c) || PlaneUtils.IsCurveOnPlane(Front, c) ||
            PlaneUtils.IsCurveOnPlane(Bottom, c) || PlaneUtils.IsCurveOnPlane(Top, c);
    }

    /// <summary>
    /// Priority is Left, Top, Right, Bottom: the first curve lying on Left wins even when others
    /// lie on Top, and Front and Back are never checked. Returns null when nothing matches or the
    /// list is empty.
    /// </summary>
    public Curve FindOuterCurveByPriority(List<Curve> curves)
    {
        Curve outerCurve = curves.Find(x => PlaneUtils.LineLiesOnThePlane(Left, x));
        if (outerCurve == null)
        {
            outerCurve = curves.Find(x => PlaneUtils.LineLiesOnThePlane(Top, x));
            if (outerCurve == null)
            {
                outerCurve = curves.Find(x => PlaneUtils.LineLiesOnThePlane(Right, x));
                if (outerCurve == null)
                {
                    outerCurve = curves.Find(x => PlaneUtils.LineLiesOnThePlane(Bottom, x));
                }
            }
        }
        return outerCurve;
    }

    /// <summary>
    /// If c crosses Back (preferred) or Front, that point must not be in front of Top or Bottom and
    /// must be within distanceTolerance of both. Otherwise it uses the crossing with Top (held in
    /// bot, preferred) or Bottom (held in top) and checks it against Back and Front the same way.
    /// Example: with Top and Bottom 0.3 apart, a point between them is at least 0.15 from one of
    /// them, so the check passes only when distanceTolerance is at least 0.15. No crossing at all
    /// gives false.
    /// </summary>
    public bool LineIntersectsSidePlaneInBoundsOfPerpendicularPlanes(Document doc, Curve c, double distanceTolerance = 0)
    {
        bool result = false;
        XYZ point = null;
        XYZ t = IntersectionUtils.CurvePlaneIntersection(c, Back, false);
        XYZ f = IntersectionUtils.CurvePlaneIntersection(c, Front, false);
        if (t != null || f != null)
        {
            point = t != null ? t : f;
            result = !PlaneUtils.IsPointInFrontOfPlaneByNormal(point, Top) &&
                     !PlaneUtils.IsPointInFrontOfPlaneByNormal(point, Bottom);
            if (result)
            {
                result = DoubleUtilities.IsLessOrEqual(ProjectionUtils.PointProjectionOnPlane(Top, point).DistanceTo(point), distanceTolerance)
                     && DoubleUtilities.IsLessOrEqual(ProjectionUtils.PointProjectionOnPlane(Bottom, point).DistanceTo(point), distanceTolerance);
            }
        }
        else
        {
            XYZ top = IntersectionUtils.CurvePlaneIntersection(c, Bottom, false);
            XYZ bot = IntersectionUtils.CurvePlaneIntersection(c, Top, false);
            if (bot != null || top != null)
            {
                point = bot != null ? bot : top;
                result = !PlaneUtils.IsPointInFrontOfPlaneByNormal(point, Back) &&
                     !PlaneUtils.IsPointInFrontOfPlaneByNormal(point, Front);
                if (result)
                {
                    result = DoubleUtilities.IsLessOrEqual(ProjectionUtils.PointProjectionOnPlane(Back, point).DistanceTo(point), distanceTolerance)
                         && DoubleUtilities.IsLessOrEqual(ProjectionUtils.PointProjectionOnPlane(Front, point).DistanceTo(point), distanceTolerance);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Builds a rotation about Front's normal by rotationAngle (radians, as
    /// Transform.CreateRotationAtPoint takes them), centered on the first corner point returned for
    /// Back.
    /// </summary>
    public Transform CreateRotationTranformByLeftLowerCorner(double rotationAngle)
    {
        List<XYZ> intersectionPoints = GetCornerPointsOfPlanesIntersectingPlane(Back);
        return Transform.CreateRotationAtPoint(Front.Normal, rotationAngle, intersectionPoints[0]);
    }

    /// <summary>
    /// Rebuilds Left, Right, Bottom and Top from their transformed normals and origins. Unlike
    /// ApplyTransform, Front and Back keep their current values, and AppliedTransform and the
    /// cached lines are left as they are.
    /// </summary>
    public void TransformPlanes(Transform transform)
    {
        Left = PlaneUtils.NewPlane(transform.OfVector(Left.Normal), transform.OfPoint(Left.Origin));
        Right = PlaneUtils.NewPlane(transform.OfVector(Right.Normal), transform.OfPoint(Right.Origin));
        Bottom = PlaneUtils.NewPlane(transform.OfVector(Bottom.Normal), transform.OfPoint(Bottom.Origin));
        Top = PlaneUtils.NewPlane(transform.OfVector(Top.Normal), transform.OfPoint(Top.Origin));
    }

    /// <summary>
    /// Records the transform, maps every non-null plane through TransformUtils.GetPlaneTransformed,
    /// then clears the cached lines so the next read recomputes them from the moved planes. Only
    /// the latest transform is stored, while the planes accumulate: calling twice moves them twice.
    /// </summary>
    public void ApplyTransform(Transform linkedTransfom)
    {
        AppliedTransform = linkedTransfom;
        if(Left != null)
        {
            Left = TransformUtils.GetPlaneTransformed(Left, linkedTransfom);
        }
        if (Right != null)
        {
            Right = TransformUtils.GetPlaneTransformed(Right, linkedTransfom);
        }
        if (Top != null)
        {
            Top = TransformUtils.GetPlaneTransformed(Top, linkedTransfom);
        }
        if (Bottom != null)
        {
            Bottom = TransformUtils.GetPlaneTransformed(Bottom, linkedTransfom);
        }
        if (Front != null)
        {
            Front = TransformUtils.GetPlaneTransformed(Front, linkedTransfom);
        }
        if (Back != null)
        {
            Back = TransformUtils.GetPlaneTransformed(Back, linkedTransfom);
        }
        ClearCachedLines();
    }

    /// <summary>
    /// Every change to the planes needs this call, because the lazy getters recompute only when
    /// their field is null; stale lines would otherwise describe the old box.
    /// </summary>
    private void ClearCachedLines()
    {
        _tableFenceL = null;
        _tableFenceOpositeL = null;
        _boardTopFenceL = null;
        _boardTopOpositeFenceL = null;
        _centerL = null;
        _centerH = null;
        _centerW = null;
        _centerLOnFence = null;
        _centerLOnFenceOp = null;
        _centerLOnTable = null;
        _centerLOnTop = null;
    }

    /// <summary>
    /// Returns the first point, in list order, that is in front of every plane by normal
    /// (checkOnPlane false); AllPlanes is rebuilt for each point tested. Null or empty input, no
    /// match, or an exception gives null.
    /// </summary>
    public XYZ FindPointInsideBoundary(List<XYZ> points)
    {
        try
        {
            if (!CollectionUtils.IsNullOrEmptyIList(points))
            {
                return points.Find(p => AllPlanes.All(plane => PlaneUtils.IsPointInFrontOfPlaneByNormal(p, plane, false)));
            }
        }
        catch { }
        return null;
    }
    /// <summary>
    /// A point is inside when it is not in front of any existing plane, so outward normals are
    /// assumed; checkOnPlane and treshold (default 0.017) go to IsPointInFrontOfPlaneByNormal. With
    /// no planes set, All over an empty list gives true for any non-null point. A null p or an
    /// exception gives false.
    /// </summary>
    public bool IsPointInside(XYZ p, bool checkOnPlane = true, double treshold = 0.017)
    {
        try
        {
            if(p != null)
            {
               return AllPlanes.All(plane => !PlaneUtils.IsPointInFrontOfPlaneByNormal(p, plane, checkOnPlane, treshold));
            }
        }
        catch (System.Exception) { }
        return false;
    }

    /// <summary>
    /// Same test against the four SidePlanes only, so a point beyond Left or Right still counts as
    /// inside.
    /// </summary>
    public bool IsPointInsideSidePlanes(XYZ p, bool checkOnPlane = true, double treshold = 0.017)
    {
        try
        {
            if (p != null)
            {
                return SidePlanes.All(plane => !PlaneUtils.IsPointInFrontOfPlaneByNormal(p, plane, checkOnPlane, treshold));
            }
        }
        catch (System.Exception) { }
        return false;
    }

    /// <summary>
    /// True for an empty list, since All over no items is true; one failing curve makes it false.
    /// </summary>
    public bool AreCurvesInsideSidePlanes(List<Curve> curves)
    {
        return curves.All(x => IsCurveInsideSidePlanes(x));
    }

    /// <summary>
    /// A curve counts as inside only when it lies on none of Left, Right, Bottom and Top and is not
    /// in front of any of those four; Front and Back play no part.
    /// </summary>
    public bool IsCurveInsideSidePlanes(Curve c)
    {
        bool liesOn = LiesOnAnySidePlane(c);
        bool left = Left.IsNotInFront(c);
        bool right = Right.IsNotInFront(c);
        bool bot = Bottom.IsNotInFront(c);
        bool top = Top.IsNotInFront(c);
        return !liesOn && left && right && bot && top;
    }

    /// <summary>
    /// Both wrappers pass an end plane's normal as the axis for the angle measurement; a null Right
    /// or Left gives a null axis and so a null result.
    /// </summary>
    public Plane FindPlaneWith90DegAngleToPlaneInRegardsOfRightPlane(Plane cutPositionPlane)
    {
        return FindPlaneWith90DegAngleToPlaneInRegardsOfEndPlane(cutPositionPlane, Right?.Normal);
    }

    public Plane FindPlaneWith90DegAngleToPlaneInRegardsOfLeftPlane(Plane cutPositionPlane)
    {
        return FindPlaneWith90DegAngleToPlaneInRegardsOfEndPlane(cutPositionPlane, Left?.Normal);
    }

    /// <summary>
    /// Returns the first of Top, Bottom, Front, Back whose normal is a quarter turn from
    /// cutPositionPlane's normal, measured by Revit's AngleOnPlaneTo about angleOnNormal. That
    /// angle runs counterclockwise in [0, 2π), so of the two perpendicular planes only the one at
    /// π/2 matches, not the one at 3π/2. Example: cut normal +Z, axis +X; turning +Z a quarter turn
    /// about +X gives -Y, so a plane with normal -Y matches and one with +Y does not.
    /// </summary>
    public Plane FindPlaneWith90DegAngleToPlaneInRegardsOfEndPlane(Plane cutPositionPlane, XYZ angleOnNormal)
    {
        if (angleOnNormal != null)
        {
            if(Top != null && DoubleUtilities.IsDoublesEqual(cutPositionPlane.Normal.AngleOnPlaneTo(Top.Normal, angleOnNormal), System.Math.PI / 2.0))
            {
                return Top;
            }
            if (Bottom != null && DoubleUtilities.IsDoublesEqual(cutPositionPlane.Normal.AngleOnPlaneTo(Bottom.Normal, angleOnNormal), System.Math.PI / 2.0))
            {
                return Bottom;
            }
            if (Front != null && DoubleUtilities.IsDoublesEqual(cutPositionPlane.Normal.AngleOnPlaneTo(Front.Normal, angleOnNormal), System.Math.PI / 2.0))
            {
                return Front;
            }
            if (Back != null && DoubleUtilities.IsDoublesEqual(cutPositionPlane.Normal.AngleOnPlaneTo(Back.Normal, angleOnNormal), System.Math.PI / 2.0))
            {
                return Back;
            }
        }
        return null;
    }


    /// <summary>
    /// Maps a CutPosition to its plane using the role aliases; None or any other value gives null.
    /// </summary>
    public Plane GetBoundingPlaneByPosition(CutPosition position)
    {
        if (position == CutPosition.FenceOpSide)
        {
            return Bottom;
        }
        else if (position == CutPosition.FenceSide)
        {
            return Top;
        }
        else if (position == CutPosition.TableSide)
        {
            return Back;
        } else if (position == CutPosition.TopSide)
        {
            return Front;
        }else if(position == CutPosition.Left)
        {
        return Left;
        }else if(position == CutPosition.Right)
        {
            return Right;
        }
        return null;
    }

    /// <summary>
    /// Re-labels the six normals into a frame tied to the given face: that face's normal becomes
    /// Front and the opposite face's becomes Back, with the other four assigned around it. For
    /// example, FenceSide and FenceOpSide swap Left and Right. Every normal is read directly, so
    /// all six planes are needed; None or another value returns null.
    /// </summary>
    public PositionVectors GetPositionVectors(CutPosition position)
    {
        if (position == CutPosition.FenceOpSide)
        {
           return new PositionVectors() { Left = Left.Normal, Right = Right.Normal , Bottom = TableSide.Normal, Top = TopSide.Normal, Front = FenceSideOp.Normal ,Back = FenceSide.Normal };
        }
        else if (position == CutPosition.FenceSide)
        {
            return new PositionVectors() { Left = Right.Normal, Right = Left.Normal, Bottom = TableSide.Normal, Top = TopSide.Normal, Front = FenceSide.Normal, Back = FenceSideOp.Normal };
        }
        else if (position == CutPosition.TableSide)
        {
            return new PositionVectors() { Left = Left.Normal, Right = Right.Normal, Bottom = FenceSide.Normal, Top = FenceSideOp.Normal, Front = TableSide.Normal, Back = TopSide.Normal };
        }
        else if (position == CutPosition.TopSide)
        {
            return new PositionVectors() { Left = Left.Normal, Right = Right.Normal, Bottom = FenceSideOp.Normal, Top = FenceSide.Normal, Front = TopSide.Normal, Back = TableSide.Normal };
        }
        else if (position == CutPosition.Left)
        {
            return new PositionVectors() { Left = FenceSide.Normal, Right = FenceSideOp.Normal, Bottom = TableSide.Normal, Top = TopSide.Normal, Front = Left.Normal, Back = Right.Normal };
        }
        else if (position == CutPosition.Right)
        {
            return new PositionVectors() { Left = FenceSideOp.Normal, Right = FenceSide.Normal, Bottom = TableSide.Normal, Top = TopSide.Normal, Front = Right.Normal, Back = Left.Normal };
        }
        return null;
    }
    /// <summary>
    /// Scans Left, Right, Top, Bottom, Front, Back and keeps the plane with the smallest
    /// GetSmallestAngle to basisX. IsLessOrEqual lets a tie go to the later plane: if Top and Front
    /// both give 0.2 rad, Front is returned. If Left is null the search starts from
    /// double.MaxValue.
    /// </summary>
    public Plane FindPlaneBySmallestAngleToDir(XYZ basisX)
    {
        Plane smallest = null;
        double minAngle = double.MaxValue;
        if (Left != null)
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Left.Normal);
            smallest = Left;
        }
        if(Right != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Right.Normal), minAngle))
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Right.Normal);
            smallest = Right;
        }
        if (Top != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Top.Normal), minAngle))
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Top.Normal);
            smallest = Top;
        }
        if (Bottom != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Bottom.Normal), minAngle))
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Bottom.Normal);
            smallest = Bottom;
        }
        if (Front != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Front.Normal), minAngle))
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Front.Normal);
            smallest = Front;
        }
        if (Back != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Back.Normal), minAngle))
        {
            smallest = Back;
        }

        return smallest;
    }
    /// <summary>
    /// First tries an exact normal match through FindPlaneByNormal; this step ignores
    /// excludePositions. Only without a match does it compare angles measured on the plane whose
    /// normal is Right's, skipping excluded positions. Ties go to the later plane in order Top,
    /// Bottom, Front, Back, Left, Right. A null Right returns null with position None.
    /// </summary>
    public Plane FindPlaneBySmallestAngleToDirInRegardsOfRightPlane(XYZ v, out CutPosition position, List<CutPosition> excludePositions = null, bool getMinAngle = true)
    {
        position = CutPosition.None;
        if (Right != null)
        {
            if(excludePositions == null)
            {
                excludePositions = new List<CutPosition>();
            }
            Plane foundPlane = FindPlaneByNormal(v, ref position);
            if(foundPlane == null)
            {
                double minAngle = double.MaxValue;

                if (excludePositions.All(pos => pos != CutPosition.FenceSide) && Top != null && DoubleUtilities.IsLessOrEqual(Top.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle), minAngle))
                {
                    minAngle = Top.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle);
                    foundPlane = Top;
                    position = CutPosition.FenceSide;
                }
                if (excludePositions.All(pos => pos != CutPosition.FenceOpSide) && Bottom != null && DoubleUtilities.IsLessOrEqual(Bottom.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle), minAngle))
                {
                    minAngle = Bottom.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle);
                    foundPlane = Bottom;
                    position = CutPosition.FenceOpSide;
                }
                if (excludePositions.All(pos => pos != CutPosition.TopSide) && Front != null && DoubleUtilities.IsLessOrEqual(Front.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle), minAngle))
                {
                    minAngle = Front.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle);
                    foundPlane = Front;
                    position = CutPosition.TopSide;
                }
                if (excludePositions.All(pos => pos != CutPosition.TableSide) && Back != null && DoubleUtilities.IsLessOrEqual(Back.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle), minAngle))
                {
                    minAngle = Back.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle);
                    foundPlane = Back;
                    position = CutPosition.TableSide;
                }
                if (excludePositions.All(pos => pos != CutPosition.Left) && Left != null && DoubleUtilities.IsLessOrEqual(Left.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle), minAngle))
                {
                    minAngle = Left.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle);
                    foundPlane = Left;
                    position = CutPosition.Left;
                }
                if (excludePositions.All(pos => pos != CutPosition.Right) && Right != null && DoubleUtilities.IsLessOrEqual(Right.Normal.GetAngleOnPlane(v, Right.Normal, getMinAngle), minAngle))
                {
                    foundPlane = Right;
                    position = CutPosition.Right;
                }
            }
            return foundPlane;
        }
        return null;
    }

    /// <summary>
    /// Resolves the position to its plane and delegates; an unknown position or an exception leaves
    /// the ref arguments untouched.
    /// </summary>
    public void FindLeftRightSidePlanesForCutPossition(CutPosition cutPosition, ref Plane leftPlane, ref Plane rightPlane) 
    {
        try
        {
            Plane cutPositionPlane = GetBoundingPlaneByPosition(cutPosition);
            if (cutPositionPlane != null)
            {
                FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftPlane, ref rightPlane);
            }
        }
        catch {}
    }

    /// <summary>
    /// Finds the plane a quarter turn from cutPositionPlane, which becomes rightPlane, and sets
    /// leftPlane to the plane facing exactly the opposite way. Exceptions, such as from a null
    /// cutPositionPlane or Right, are swallowed and leave whatever was assigned so far.
    /// </summary>
    public void FindLeftRightSidePlanesForCutPossition(Plane cutPositionPlane, ref Plane leftPlane, ref Plane rightPlane)
    {
        try
        {
            // A cut on Left or Right (normal parallel to Right's either way) cannot be turned
            // about Right's own normal, so the quarter turn is measured about the top side's
            // (Front's) normal instead.
            if (cutPositionPlane.Normal.AreEqualInAnyDirection(Right.Normal))
            {
                rightPlane = FindPlaneWith90DegAngleToPlaneInRegardsOfEndPlane(cutPositionPlane, TopSide?.Normal);
            }
            else
            {
                rightPlane = FindPlaneWith90DegAngleToPlaneInRegardsOfRightPlane(cutPositionPlane);
            }
            if (rightPlane != null)
            {
                leftPlane = FindPlaneByNormal(-rightPlane.Normal);
            }
        }catch { }
    }

    /// <summary>
    /// Unlike FindPlaneByNormal, every plane is tested and the last match wins, in order Left,
    /// Right, Top, Bottom, Front, Back; no match or a null normal gives None.
    /// </summary>
    public CutPosition FindPositionByNormal(XYZ normal)
    {
        CutPosition pos = CutPosition.None;
        if (normal != null)
        {
            if (Left != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Left.Normal, normal, 0.0001))
            {
                pos = CutPosition.Left;
            }
            if (Right != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Right.Normal, normal, 0.0001))
            {
                pos = CutPosition.Right;
            }
            if (Top != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Top.Normal, normal, 0.0001))
            {
                pos = CutPosition.FenceSide;
            }
            if (Bottom != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Bottom.Normal, normal, 0.0001))
            {
                pos = CutPosition.FenceOpSide;
            }
            if (Front != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Front.Normal, normal, 0.0001))
            {
                pos = CutPosition.TopSide;
            }
            if (Back != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Back.Normal, normal, 0.0001))
            {
                pos = CutPosition.TableSide;
            }

        }
        return pos;
    }

    /// <summary>
    /// Measures perpendicular distance by projecting p onto each plane; ties go to the later plane
    /// in AllPlanes order, and no planes gives null.
    /// </summary>
    public Plane FindNearestPlaneToPoint(XYZ p)
    {
        Plane nearestPlane = null;
        double minDistance = double.MaxValue;
        foreach (Plane plane in AllPlanes)
        {
            XYZ intersectionPoint = ProjectionUtils.PointProjectionOnPlane(plane, p);
            double distanceToP = p.DistanceTo(intersectionPoint);
            if (DoubleUtilities.IsLessOrEqual(distanceToP, minDistance))
            {
                minDistance = distanceToP;
                nearestPlane = plane;
            }
        }
        return nearestPlane;
    }

    /// <summary>
    /// Same search over the four SidePlanes only, ties again going to the later plane.
    /// </summary>
    public Plane FindNearestSidePlaneToPoint(XYZ p)
    {
        Plane nearestPlane = null;
        double minDistance = double.MaxValue;
        foreach (Plane plane in SidePlanes)
        {
            XYZ intersectionPoint = ProjectionUtils.PointProjectionOnPlane(plane, p);
            double distanceToP = p.DistanceTo(intersectionPoint);
            if (DoubleUtilities.IsLessOrEqual(distanceToP, minDistance))
            {
                minDistance = distanceToP;
                nearestPlane = plane;
            }
        }
        return nearestPlane;
    }

    /// <summary>
    /// If lp lies on one of the planes, returns that plane's position at once, first in AllPlanes
    /// order. Otherwise it builds a line from lp to lp + detailN * 100 and picks the side plane
    /// whose crossing is nearest lp. Example: crossings with Top at 0.4 and Back at 0.9 give
    /// FenceSide. With no crossing p stays null and the result is None.
    /// </summary>
    public CutPosition FindPlaneByIntersectionAndDistance(XYZ lp, XYZ detailN)
    {
        Plane p = AllPlanes.Find(x => x.IsOnPlane(lp));
        if(p != null)
        {
            return FindPositionByNormal(p.Normal);
        }

        Curve c = lp.NewLine(lp + detailN * 100, true);
        double minDistance = double.MaxValue;
        foreach (Plane plane in SidePlanes)
        {
            XYZ intersectionPoint = plane.Intersect(c, false);
            if (intersectionPoint != null)
            {
                double distanceToIntersection = lp.DistanceTo(intersectionPoint);
                if (distanceToIntersection.IsLesOrEqual(minDistance))
                {
                    minDistance = distanceToIntersection;
                    p = plane;
                }
            }
                
        }
        return FindPositionByNormal(p?.Normal);

    }

    /// <summary>
    /// Like FindPlaneBySmallestAngleToDir but limited to Top, Bottom, Front, Back; ties go to the
    /// later plane, and null results only when all four are null.
    /// </summary>
    public Plane FindSidePlaneBySmallestAngleToDir(XYZ basisX)
    {
        Plane smallest = null;
        double minAngle = double.MaxValue;
        if (Top != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Top.Normal), minAngle))
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Top.Normal);
            smallest = Top;
        }
        if (Bottom != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Bottom.Normal), minAngle))
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Bottom.Normal);
            smallest = Bottom;
        }
        if (Front != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Front.Normal), minAngle))
        {
            minAngle = AngleUtils.GetSmallestAngle(basisX, Front.Normal);
            smallest = Front;
        }
        if (Back != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngle(basisX, Back.Normal), minAngle))
        {
            smallest = Back;
        }
        return smallest;
    }

    /// <summary>
    /// Works in three stages. First basisX is matched exactly against a side-plane normal. Then
    /// basisX is projected onto the plane through the origin with the given normal, normalized, and
    /// matched exactly again. Last, it takes the smallest GetSmallestAngleOnPlane about normal,
    /// ties going to the later of Top, Bottom, Front, Back.
    /// </summary>
    public Plane FindSidePlaneBySmallestAngleToDir(XYZ basisX, XYZ normal)
    {
        Plane found = FindPlaneByNormal(basisX, true);
        if(found == null)
        {
            Plane p = PlaneUtils.NewPlane(normal, XYZ.Zero);
            XYZ arbOnPlane = VectorUtils.GetVectorOnPlane(basisX, p)?.Normalize();
            if (arbOnPlane != null)
            {
                found = FindPlaneByNormal(arbOnPlane, true);
            }

            if (found == null)
            {
                double minAngle = double.MaxValue;
                
                if (Top != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngleOnPlane(basisX, Top.Normal, normal), minAngle))
                {
                    minAngle = AngleUtils.GetSmallestAngleOnPlane(basisX, Top.Normal, normal);
                    found = Top;
                }
                if (Bottom != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngleOnPlane(basisX, Bottom.Normal, normal), minAngle))
                {
                    minAngle = AngleUtils.GetSmallestAngleOnPlane(basisX, Bottom.Normal, normal);
                    found = Bottom;
                }
                if (Front != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngleOnPlane(basisX, Front.Normal, normal), minAngle))
                {
                    minAngle = AngleUtils.GetSmallestAngleOnPlane(basisX, Front.Normal, normal);
                    found = Front;
                }
                if (Back != null && DoubleUtilities.IsLessOrEqual(AngleUtils.GetSmallestAngleOnPlane(basisX, Back.Normal, normal), minAngle))
                {
                    found = Back;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Measures, on Left, the angle from each side plane's normal to the given direction and keeps
    /// the best by DoubleUtilities.IsLessOrEqualAndNotEqual, scanning Top, Bottom, Front, Back.
    /// </summary>
    public Plane FindSidePlaneBySmallestAngleFromPlaneToDirAndNotEqual0(XYZ normal)
    {
        Plane smallest = null;
        double minAngle = double.MaxValue;
        if (Top != null && DoubleUtilities.IsLessOrEqualAndNotEqual(Top.Normal.GetAngleOnPlane(normal, Left), minAngle))
        {
            minAngle = Top.Normal.GetAngleOnPlane(normal, Left);
            smallest = Top;
        }
        if (Bottom != null && DoubleUtilities.IsLessOrEqualAndNotEqual(Bottom.Normal.GetAngleOnPlane(normal, Left), minAngle))
        {
            minAngle = Bottom.Normal.GetAngleOnPlane(normal, Left);
            smallest = Bottom;
        }
        if (Front != null && DoubleUtilities.IsLessOrEqualAndNotEqual(Front.Normal.GetAngleOnPlane(normal, Left), minAngle))
        {
            minAngle = Front.Normal.GetAngleOnPlane(normal, Left);
            smallest = Front;
        }
        if (Back != null && DoubleUtilities.IsLessOrEqualAndNotEqual(Back.Normal.GetAngleOnPlane(normal, Left), minAngle))
        {
            smallest = Back;
        }
        return smallest;
    }

    /// <summary>
    /// Mirror of the previous method: the angle is measured from the given direction to each side
    /// normal, the reverse order of arguments, with the same scan and comparison.
    /// </summary>
    public Plane FindSidePlaneBySmallestAngleFromDirToPlaneAndNotEqual0(XYZ normal)
    {
        Plane smallest = null;
        double minAngle = double.MaxValue;
        if (Top != null && DoubleUtilities.IsLessOrEqualAndNotEqual(normal.GetAngleOnPlane(Top.Normal, Left), minAngle))
        {
            minAngle = normal.GetAngleOnPlane(Top.Normal, Left);
            smallest = Top;
        }
        if (Bottom != null && DoubleUtilities.IsLessOrEqualAndNotEqual(normal.GetAngleOnPlane(Bottom.Normal, Left), minAngle))
        {
            minAngle = normal.GetAngleOnPlane(Bottom.Normal, Left);
            smallest = Bottom;
        }
        if (Front != null && DoubleUtilities.IsLessOrEqualAndNotEqual(normal.GetAngleOnPlane(Front.Normal, Left), minAngle))
        {
            minAngle =  normal.GetAngleOnPlane(Front.Normal, Left);
            smallest = Front;
        }
        if (Back != null && DoubleUtilities.IsLessOrEqualAndNotEqual(normal.GetAngleOnPlane(Back.Normal, Left), minAngle))
        {
            smallest = Back;
        }
        return smallest;
    }


    /// <summary>
    /// Sets both distance planes and StartPlanePosition together so they agree. They store the
    /// current plane objects, so a later ApplyTransform or OffsetPlane, which replaces Left and
    /// Right, does not move the stored planes; only the null fallback follows the new ones.
    /// </summary>
    public static void SetStartPlaneAsLeft(BoundingPlanes bp)
    {
        bp.StartPlaneForDistance = bp.Left;
        bp.EndPlaneForDistance = bp.Right;
        bp.StartPlanePosition = CutPosition.Left;
    }

    /// <summary>
    /// Reverses the measuring direction: distances run from Right toward Left.
    /// </summary>
    public static void SetStartPlaneAsRight(BoundingPlanes bp)
    {
        bp.StartPlaneForDistance = bp.Right;
        bp.EndPlaneForDistance = bp.Left;
        bp.StartPlanePosition = CutPosition.Right;
    }

    #region Sides
    /// <summary>
    /// If the angle on anlgeOnPlane from cutPositionPlane to Left equals π/2, Left is the front
    /// side and Right the end side. Any other angle, including 3π/2, swaps them, and exceptions
    /// leave the refs as passed.
    /// </summary>
    public void FindEndSidePlanesForCutPossition(Plane cutPositionPlane, Plane anlgeOnPlane, ref Plane fronSidePlane, ref Plane endSidePlane)
    {
        try
        {
            if (cutPositionPlane.GetAngleOnPlane(Left, anlgeOnPlane).IsDoubleEqual(Math.PI / 2.0))
            {
                fronSidePlane = Left;
                endSidePlane = Right;
            }
            else
            {
                fronSidePlane = Right;
                endSidePlane = Left;
            }
        }
        catch { }
    }
    #endregion Sides

    #region CuttingModelOps
    /// <summary>
    /// Moves every plane whose normal equals normal along that normal by offset. Since
    /// IsPointInside treats points behind every plane as inside, normals point outward, so a
    /// positive offset grows the box on that side: 0.1 along Top's normal moves Top 0.1 outward.
    /// The cached lines are then cleared.
    /// </summary>
    public void OffsetPlane(XYZ normal, double offset)
    {
        if (Left != null && Left.Normal.AreEqual(normal))
        {
            Left = PlaneUtils.NewPlane(Left.Normal, Left.Origin + Left.Normal * offset);
        }
        if (Right != null && Right.Normal.AreEqual(normal))
        {
            Right = PlaneUtils.NewPlane(Right.Normal, Right.Origin + Right.Normal * offset);
        }
        if (Top != null && Top.Normal.AreEqual(normal))
        {
            Top = PlaneUtils.NewPlane(Top.Normal, Top.Origin + Top.Normal * offset);
        }
        if (Bottom != null && Bottom.Normal.AreEqual(normal))
        {
            Bottom = PlaneUtils.NewPlane(Bottom.Normal, Bottom.Origin + Bottom.Normal * offset);
        }
        if (Front != null && Front.Normal.AreEqual(normal))
        {
            Front = PlaneUtils.NewPlane(Front.Normal, Front.Origin + Front.Normal * offset);
        }
        if (Back != null && Back.Normal.AreEqual(normal))
        {
            Back = PlaneUtils.NewPlane(Back.Normal, Back.Origin + Back.Normal * offset);
        }
        ClearCachedLines();
    }
    /// <summary>
    /// Finds the side plane a quarter turn from pOnRight about Right's normal and returns the plane
    /// facing the opposite way; null if either step finds nothing or throws.
    /// </summary>
    public Plane FindSideCutPositionByPlaneOnRight(Plane pOnRight)
    {
        try
        {
            Plane pwDeg = FindPlaneWith90DegAngleToPlaneInRegardsOfRightPlane(pOnRight);
            if(pwDeg != null)
            {
                return FindPlaneByNormal(-pwDeg.Normal);
            }
        }
        catch { }
        return null;
    }
    #endregion CuttingModelOps

    /// <summary>
    /// Among planes parallel to plane in either direction, picks the one whose origin is nearest by
    /// the DistanceTo extension, with its extra arguments passed as they stand. Its position is
    /// reported through bpSide, which is left untouched when no parallel plane exists or an
    /// exception occurs.
    /// </summary>
    public Plane FindNearestParallelPlaneToPlane(Plane plane, ref BoundingPlanePosition bpSide)
    {
        Plane p = null;
        try
        {
            List<Plane> paralels = AllPlanes.FindAll(x => x.Normal.AreEqualInAnyDirection(plane.Normal));
            if (!CollectionUtils.IsNullOrEmptyIList(paralels))
            {
                p = paralels.OrderBy(x => x.Origin.DistanceTo(plane, false, 1, -1)).FirstOrDefault();
                bpSide = FindBoundingPlanePosition(p.Normal);
            }
        } catch { }
        return p;
    }
    /// <summary>
    /// Same scan as FindPositionByNormal but returns BoundingPlanePosition: every plane is tested,
    /// the last match wins, and no match or a null normal gives None.
    /// </summary>
    public BoundingPlanePosition FindBoundingPlanePosition(XYZ normal)
    {
        BoundingPlanePosition bpSide = BoundingPlanePosition.None;
        if (normal != null)
        {
            if (Left != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Left.Normal, normal, 0.0001))
            {
                bpSide = BoundingPlanePosition.Left;
            }
            if (Right != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Right.Normal, normal, 0.0001))
            {
                bpSide = BoundingPlanePosition.Right;
            }
            if (Top != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Top.Normal, normal, 0.0001))
            {
                bpSide = BoundingPlanePosition.Top;
            }
            if (Bottom != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Bottom.Normal, normal, 0.0001))
            {
                bpSide = BoundingPlanePosition.Bottom;
            }
            if (Front != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Front.Normal, normal, 0.0001))
            {
                bpSide = BoundingPlanePosition.Front;
            }
            if (Back != null && PointUtils.IsTwoPointsEqualByDoubleComparison(Back.Normal, normal, 0.0001))
            {
                bpSide = BoundingPlanePosition.Back;
            }

        }
        return bpSide;
    }

    /// <summary>
    /// None or any value without a case returns null.
    /// </summary>
    public Plane FindPlaneByBoundingPosition(BoundingPlanePosition boundingPosition)
    {
        Plane plane = null;
        switch (boundingPosition)
        {
            case BoundingPlanePosition.Left:
                plane= Left;
                break;
            case BoundingPlanePosition.Right:
                plane = Right;
                break;
            case BoundingPlanePosition.Top:
                plane= Top;
                break;
            case BoundingPlanePosition.Bottom:
                plane= Bottom;
                break;
            case BoundingPlanePosition.Front:
                plane = Front;
                break;
            case BoundingPlanePosition.Back:
                plane = Back;
                break;
        }
        return plane;
    }

    /// <summary>
    /// Collects the ends of the Top edges (TableFenceL, BoardTopFenceL) before those of the Bottom
    /// edges; reading the properties triggers the lazy calculation. An exception returns the points
    /// gathered before it.
    /// </summary>
    public List<XYZ> EndPoints()
    {
        List<XYZ> pts = new List<XYZ>();
        try
        {
            pts.AddRange(TableFenceL.EndPoints());
            pts.AddRange(BoardTopFenceL.EndPoints());


            pts.AddRange(TableFenceOpositeL.EndPoints());
            pts.AddRange(BoardTopOpositeFenceL.EndPoints());
        }
        catch (Exception){ }
        return pts;
    }

    /// <summary>
    /// Keeps only curves with at least one of ten sampled points inside the box, trims each against
    /// every plane, and drops null results. Any exception returns the original input list unchanged
    /// rather than a partial one.
    /// </summary>
    public List<Curve> TrimCurves(List<Curve> curves)
    {
        List<Curve> newCurves = new List<Curve>();
        try {
            foreach (Curve c in curves)
            {
                if (c.GetNumberOfPointsFromCurve(10).Any(p => IsPointInside(p)))
                {
                    newCurves.Add(TrimCurve(c, AllPlanes.ToArray()));
                }
            }
            newCurves.RemoveAll(x => x == null);
        } catch (Exception)
        {
            return curves;
        }
        return newCurves;
    }

    /// <summary>
    /// Works on a clone, so c is not modified. Planes are applied in turn, each cut acting on the
    /// already trimmed curve. Example: a line from x=-1 to x=3 against a plane at x=2 with normal
    /// +X splits at x=2, and the piece whose far end is at -1 is kept. Exceptions return the curve
    /// as trimmed so far.
    /// </summary>
    public Curve TrimCurve(Curve c, params Plane[] planes)
    {
        Curve newCurve = c?.Clone();
        try
        {
            foreach (Plane p in planes)
            {
                // A curve lying on the plane is neither split nor discarded by it.
                if (!p.IsOnPlane(newCurve))
                {
                    XYZ pIntsc = p.Intersect(newCurve, false);
                    if (pIntsc != null)
                    {
                        IList<Curve> split = newCurve.SplitCurve(pIntsc, 0.0025602645572916664, true, false);
                        // Only a split into exactly two pieces is used; otherwise, for example a
                        // crossing at an endpoint, the curve passes this plane unchanged.
                        if (!CollectionUtils.IsNullOrEmptyIList(split) && split.Count == 2)
                        {
                            foreach (Curve cit in split)
                            {
                                // OppositeEndPoint gives the end of the piece away from the split
                                // point; a piece whose far end is not in front of the plane is the
                                // inside one, and if both qualify the later one wins.
                                XYZ oep = cit.OppositeEndPoint(pIntsc);
                                if (oep != null && !oep.IsPointInFrontOfPlane(p, false))
                                {
                                    newCurve = cit;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch { }
        return newCurve;
    }

    /// <summary>
    /// Takes the four corners where the side planes meet Left, joins them into a closed loop, and
    /// extrudes it along Right's normal by the Left-Right distance. With outward normals, that
    /// direction runs from Left toward Right. CurveLoop.Create throws if the corners are not in
    /// loop order, and the exception leaves the result null.
    /// </summary>
    public Solid GetSolid()
    {
        Solid solid = null;
        try
        {
            List<XYZ> vertexL = GetCornerPointsOfSidePlanesIntersectingPlane(Left);
            if (vertexL != null)
            {
                CurveLoop profile = CurveLoop.Create(new List<Curve>() { vertexL[0].NewLine(vertexL[1]), vertexL[1].NewLine(vertexL[2]), vertexL[2].NewLine(vertexL[3]), vertexL[3].NewLine(vertexL[0]) });
                solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { profile }, Right.Normal, Left.DistanceTo(Right));
            }
        }
        catch(Exception) { }
        return solid;
    }

    /// <summary>
    /// Takes the four planes not parallel to sidePlane and sorts them by angle on sidePlane from
    /// the first one's normal. They are passed in that order as bottom, left, top, right. With
    /// fewer than four such planes the indexing throws and an empty sequence is returned.
    /// </summary>
    public IEnumerable<Curve> CalculateBoundaryCurvesOnSide(Plane sidePlane)
    {
        try
        {
            List<Plane> boundaryPlanes = AllPlanes.FindAll(plane => !sidePlane.Normal.AreEqualInAnyDirection(plane.Normal));
            boundaryPlanes = OrderPlanesByAngleTo(boundaryPlanes, boundaryPlanes[0].Normal, sidePlane);
            return CalculateBoundaryLinesOnPlane(sidePlane, boundaryPlanes[0], boundaryPlanes[1], boundaryPlanes[2], boundaryPlanes[3]);

        }
        catch (Exception) { }
        return Enumerable.Empty<Curve>();
    }

    private List<Plane> OrderPlanesByAngleTo(List<Plane> boundaryPlanes, XYZ rotationVector, Plane onPlane)
    {
        Dictionary<double, Plane> d = new();
        foreach (Plane bp in boundaryPlanes)
        {
            double angle = bp.Normal.GetAngleOnPlane(rotationVector, onPlane);
            // The angle is the dictionary key, so two planes at the same angle make Add throw,
            // which the caller turns into an empty result.
            d.Add(angle, bp);
        }
        d = d.OrderBy(kv => kv.Key).ToDictionary(k=> k.Key, k=>k.Value);
        return d.Select(x=> x.Value).ToList();
    }

    /// <summary>
    /// Each edge is main's intersection with one bounding plane, clipped between the two planes
    /// next to it in the sorted order, giving the four edges of that face. The local names differ
    /// from the planes the edges lie on: upper lies on bottom, right_cut on left, bottom_cut on
    /// top, left_cut on right.
    /// </summary>
    private IEnumerable<Curve> CalculateBoundaryLinesOnPlane(Plane main, Plane bottom, Plane left, Plane top, Plane right)
    {
        Solid s = GetSolid();
        Curve upper = IntersectionUtils.PlanePlaneIntersection(main, bottom);
        upper = left.Intersect(upper, true).NewLine(right.Intersect(upper, true));

        Curve right_cut = IntersectionUtils.PlanePlaneIntersection(main, left);
        right_cut = bottom.Intersect(right_cut, true).NewLine(top.Intersect(right_cut, true));

        Curve bottom_cut = IntersectionUtils.PlanePlaneIntersection(main, top);
        bottom_cut = left.Intersect(bottom_cut, true).NewLine(right.Intersect(bottom_cut, true));

        Curve left_cut = IntersectionUtils.PlanePlaneIntersection(main, right);
        left_cut = bottom.Intersect(left_cut, true).NewLine(top.Intersect(left_cut, true));

        return new List<Curve>() { upper, right_cut, bottom_cut, left_cut };
    }
}
