/*
 * Holds the parsed state of a sheet part: element identity, position vectors, several
 * bounding-plane sets, solid, faces, cuts, corner points and the profile contour. All dimensions
 * are computed on each read from BPOriginal when it is set, otherwise from BP.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;

public class ParsedSheat : IParsedSheat, IParsedElement
{
    public string ElementUID { get; set; }
    public Document Doc { get; set; }
    private Element? _e;

    public Element E
    {
        get => _e;
        set => _e = value;
    }
    public PositionVectors ElementPv { get; set; }
    public PositionVectors PV { get; set; }
    public BoundingPlanes? BPInitial { get; set; }
    public BoundingPlanes BP { get; set; }
    public BoundingPlanes? BPOriginal { get; set; }
    public BoundingPlanes? BpByElementPv { get; set; }

    public bool UseBpOriginalGeometry { get; set; }

    public BoundingPlanes? BpOriginalGeometry { get; set; }

    public Solid JoinedSolid { get; set; }
    public List<FaceInfo> Faces { get; set; }
    public BoundingFaces BF { get; set; }

    /// <summary>
    /// This is null when both BPOriginal and BP are null.
    /// </summary>
    public Autodesk.Revit.DB.Curve LC_by_Solids => (BPOriginal ?? BP)?.CenterL;

    /// <summary>
    /// The length falls back to 0 when there is no center line.
    /// </summary>
    public double L_by_Solids => LC_by_Solids?.ApproximateLength ?? 0.0;
    /// <summary>
    /// The width and height getters dereference the chosen planes directly, so BPOriginal or BP
    /// must be set before they are read.
    /// </summary>
    public double W_by_Solids => (BPOriginal ?? BP).Back.DistanceTo((BPOriginal ?? BP).Front);
    public double H_by_Solids => (BPOriginal ?? BP).Top.DistanceTo((BPOriginal ?? BP).Bottom);
    /// <summary>
    /// The _PV variants measure between the other pairs of planes (Left/Right,
    /// FenceSide/FenceSideOp, TableSide/TopSide) rather than Back/Front and Top/Bottom.
    /// </summary>
    public double L_by_Solids_PV => (BPOriginal ?? BP).Left.DistanceTo((BPOriginal ?? BP).Right);
    public double W_by_Solids_PV => (BPOriginal ?? BP).FenceSide.DistanceTo((BPOriginal ?? BP).FenceSideOp);
    public double H_by_Solids_PV => (BPOriginal ?? BP).TableSide.DistanceTo((BPOriginal ?? BP).TopSide);

    public List<CutInfo> InitialCutouts { get; set; } = new();
    public List<ICut> Cuts { get; set; } = new ();

    public BoundaryPointsByFrame CornerPoints { get; set; }

    /// <summary>
    /// A null element leaves Doc and ElementUID null.
    /// </summary>
    public ParsedSheat(Element e)
    {
        Doc = e?.Document;
        ElementUID = e?.UniqueId;
        E = e;
    }

    public ProfileByVectors ProfileContour { get; set; }

    public Dictionary<string, object> AdditionalCachedProperties { get; set; }
}
