/*
 * What the CNC formats (003) read of a seat cut beyond what the parser stores: the side it is
 * oriented to, the insertion point brought onto the cut position plane and the normal of the cut's
 * centre face.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class SeatCut
{
    /// <summary>The insertion point projected onto the cut position plane; null without either.</summary>
    public XYZ InsertionPointOnPositionPlane =>
        InsertionPoint == null || CutPositionPlane == null ? null : CutPositionPlane.Project(InsertionPoint);

    public VectorDirection Orientation { get; set; }

    /// <summary>The normal of the centre face; null without a centre face.</summary>
    public XYZ CenterFaceNormal => CenterFace?.N;
}
