/*
 * Wraps a Revit element with its bounding planes, face data, cutouts and related beam lists, and
 * derives its center lines and dimensions from those planes on demand. The BP getter chooses which
 * plane set is used: BpOriginalGeometry when its flag is set, else BPOriginal, else the value last
 * assigned to BP. Length comes from the center curve that CalculateLC rebuilds on each read, and
 * width and height are distances between opposite planes. GetSideCenterLines projects the four
 * side center lines onto planes pushed out along each side's normal.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
/// <summary>
/// Parameterized Beam
/// </summary>
public partial class ParsedBeam : IParsedBeam
{
    public bool IsDetail { get; set; }
    public string ElementUID { get; set; }
    public Document Doc { get; set; }
    private Element _e;
    public Element E
    {
        get
        {
            return _e;
        }
        set
        {
            _e = value;
        }
    }
    public PositionVectors ElementPv { get; set; }
    public PositionVectors PV { get; set; }
    public BoundingPlanes BPInitial { get; set; }
    private BoundingPlanes _bp;
    /// <summary>
    /// Priority order matters: assigning BP only stores _bp, which is read back only while
    /// BPOriginal is null and BpOriginalGeometry is not selected, so setting BP has no visible
    /// effect once BPOriginal is set.
    /// </summary>
    public BoundingPlanes BP
    {
        get
        {
            if (UseBpOriginalGeometry && BpOriginalGeometry != null)
            {
                return BpOriginalGeometry;
            }
            if (BPOriginal != null)
            {
                return BPOriginal;
            }
            return _bp;
        }
        set
        {
            _bp = value;
        }
    }
    public BoundingPlanes BPOriginal { get; set; }
    public BoundingPlanes BpByElementPv { get; set; }
    public bool UseBpOriginalGeometry { get; set; }
    public BoundingPlanes BpOriginalGeometry { get; set; }
 
    public BoundingFaces BF { get; set; }
    public List<FaceInfo> Faces { get; set; }
    public List<LanmeNo.GeometryAnalyzer.Models.CutInfo> InitialCutouts { get; set; }

    /// <summary>
    /// Not cached: every read reruns CalculateLC, so CenterLines and GetSideCenterLines compute it
    /// twice.
    /// </summary>
    public Curve LC_by_Solids
    {
        get
        {
            return CalculateLC();
        }
    }
    public double L_by_Solids
    {
        get
        {
           // Throws NullReferenceException when CalculateLC yields no curve.
           return LC_by_Solids.ApproximateLength;
        }
    }
    public double W_by_Solids
    {
        get
        {
            // Uses BPOriginal ahead of BP, so with UseBpOriginalGeometry set the width still comes
            // from BPOriginal when it exists, unlike the BP getter.
            return (BPOriginal ?? BP).Back.DistanceTo((BPOriginal ?? BP).Front);
        }
    }
    public double H_by_Solids
    {
        get
        {
            return (BPOriginal ?? BP).Top.DistanceTo((BPOriginal ?? BP).Bottom);
        }
    }
    /// <summary>
    /// The _PV variants measure between the position-vector side planes (Left/Right,
    /// FenceSide/FenceSideOp, TableSide/TopSide) instead of Back/Front and Top/Bottom.
    /// </summary>
    public double L_by_Solids_PV
    {
        get
        {
            return (BPOriginal ?? BP).Left.DistanceTo((BPOriginal ?? BP).Right);
        }
    }
    public double W_by_Solids_PV
    {
        get
        {
            return (BPOriginal ?? BP).FenceSide.DistanceTo((BPOriginal ?? BP).FenceSideOp);
        }
    }
    public double H_by_Solids_PV
    {
        get
        {
            return (BPOriginal ?? BP).TableSide.DistanceTo((BPOriginal ?? BP).TopSide);
        }
    }
    public Solid JoinedSolid { get; set; }
    public Curve CenterLOnFence
    {
        get
        {
            var bp = BP ?? BPOriginal;
            return bp?.CenterLOnFence;
        }
    }
    public Curve CenterLOnFenceOp
    {
        get
        {
            var bp = BP ?? BPOriginal;
            return bp?.CenterLOnFenceOp;
        }
    }
    public Curve CenterLOnTable
    {
        get
        {
            var bp = BP ?? BPOriginal;
            return bp?.CenterLOnTable;
        }
    }
    public Curve CenterLOnTop
    {
        get
        {
            var bp = BP ?? BPOriginal;
            return bp?.CenterLOnTop;
        }
    }
    /// <summary>
    /// Order is the solid center line, then the table, fence, top and opposite-fence center lines;
    /// null curves are skipped, so the list can be empty.
    /// </summary>
    public List<Curve> CenterLines

    {
        get
        {
            List<Curve> curves = new List<Curve>();
            if (LC_by_Solids != null) { curves.Add(LC_by_Solids); }
            if (CenterLOnTable != null) { curves.Add(CenterLOnTable); }
            if (CenterLOnFence != null) { curves.Add(CenterLOnFence); }
            if (CenterLOnTop != null) { curves.Add(CenterLOnTop); }
            if (CenterLOnFenceOp != null) { curves.Add(CenterLOnFenceOp); }
            return curves;
        }
    }
    public BoundaryPointsByFrame CornerPoints { get; set; }
    /// <summary>
    /// Prefers the planes' own CenterL; otherwise takes the element's location curve and trims it
    /// to where it meets the Left and Right planes. If either intersection is missing, the
    /// untrimmed location curve is returned.
    /// </summary>
    private Curve CalculateLC()
    {
        Curve lc = (BPOriginal ?? BP)?.CenterL;
        if (lc == null)
        {
            lc = LocationUtils.GetLocationCurveCurve(E);
            if (lc != null && BP != null && BP.Left != null && BP.Right != null)
            {
                XYZ leftInt = IntersectionUtils.CurvePlaneIntersection(lc, BP.Left, true);
                XYZ rightInt = IntersectionUtils.CurvePlaneIntersection(lc, BP.Right, true);
                if (leftInt != null && rightInt != null)
                {
                    return LineUtils.NewLine(leftInt, rightInt, true);
                }
            }
            else if (lc == null && BP != null)
            {
                lc= BP.CenterL;
            }
        }
        return lc;
    }
    /// <summary>
    /// Relation lists start empty so callers can add without null checks; Faces and InitialCutouts
    /// have no initializer and start null.
    /// </summary>
    public List<ConnectedParsedBeamInfo> ConnectedBeams { get; set; } = new List<ConnectedParsedBeamInfo>();
    public List<ConnectedParsedBeamInfo> IntersectingBeams { get; set; } = new List<ConnectedParsedBeamInfo>();
    public List<ConnectedParsedBeamInfo> AdjacentBeams { get; set; } = new List<ConnectedParsedBeamInfo>();
    public Dictionary<string, object> AdditionalCachedProperties { get; set; } = new Dictionary<string, object>();

    /// <summary>
    /// A null element is accepted and leaves Doc, ElementUID and E null.
    /// </summary>
    public ParsedBeam(Element element)
    {
        Doc = element?.Document;
        ElementUID = element?.UniqueId;
        _e = element;
    }

    /// <summary>
    /// Each side line is projected onto a plane parallel to that side, shifted by offset along its
    /// normal; e.g. a TableSide plane at z=0 with normal (0,0,-1) and offset 0.1 gives a plane at
    /// z=-0.1. Projections that return null are dropped.
    /// </summary>
    public List<Curve> GetSideCenterLines(double offset, bool includeLc = true)
    {
        List<Curve> crvs = new List<Curve>();
        if (includeLc == true && LC_by_Solids != null)
		{
            crvs.Add(LC_by_Solids);
		}
        if (CenterLOnTable != null)
        {
            Curve crv = ProjectionUtils.CurveProjectionOnPlane(CenterLOnTable, (BP.TableSide.Origin + BP.TableSide.Normal * offset).NewPlane(BP.TableSide.Normal));
            if (crv != null)
            {
                crvs.Add(crv);
            }
        }
        if (CenterLOnFence != null)
        {
            Curve crv = ProjectionUtils.CurveProjectionOnPlane(CenterLOnFence, (BP.FenceSide.Origin + BP.FenceSide.Normal * offset).NewPlane(BP.FenceSide.Normal));
            if (crv != null)
            {
                crvs.Add(crv);
            }
        }
        if (CenterLOnTop != null)
        {
            Curve crv = ProjectionUtils.CurveProjectionOnPlane(CenterLOnTop, (BP.TopSide.Origin + BP.TopSide.Normal * offset).NewPlane(BP.TopSide.Normal));
            if (crv != null)
            {
                crvs.Add(crv);
            }
        }
        if (CenterLOnFenceOp != null)
        {
            Curve crv = ProjectionUtils.CurveProjectionOnPlane(CenterLOnFenceOp, (BP.FenceSideOp.Origin + BP.FenceSideOp.Normal * offset).NewPlane(BP.FenceSideOp.Normal));
            if (crv != null)
            {
                crvs.Add(crv);
            }
        }
        return crvs;
    }
}
