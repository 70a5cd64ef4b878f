/*
 * One face of a parsed element with what the parsers read again and again: its normal, centre,
 * plane (through the face origin and through the centre), edges, a GUID naming it within one
 * parse, and the faces it is joined to. The static helpers collect faces from solids and host
 * objects and answer the edge and normal questions the cut parsers ask about groups of faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.GeometryAnalyzer.Models;

public class FaceInfo
{
    private const double Tolerance = 0.0001;

    public FaceInfo(Face face, Element element = null, Transform transform = null)
    {
        F = face;
        E = element;
        T = transform;
        GUID = Guid.NewGuid().ToString();
        N = FaceUtils.GetNormal(face, transform);
        C = FaceUtils.GetFaceCenter(face, transform);
        XYZ origin = FaceUtils.GetNotTransformedOrigin(face);
        if (origin != null && transform != null) origin = transform.OfPoint(origin);
        P = N != null ? PlaneUtils.NewPlane(N, origin ?? C) : null;
        PlaneByCenter = N != null && C != null ? PlaneUtils.NewPlane(N, C) : null;
        R = face?.Reference;
        StableRepresentationGuid = element?.Document != null && R != null ? R.ConvertToStableRepresentation(element.Document) : GUID;
    }

    /// <summary>A face the user picked: the picked reference (which holds the picked point) stands for the face's own.</summary>
    public FaceInfo(Face face, Reference reference, Element element, Transform transform) : this(face, element, transform)
    {
        R = reference ?? R;
    }

    public Face F { get; set; }
    public Element E { get; set; }
    public Transform T { get; set; }
    public Transform TLinked { get; set; }
    public string GUID { get; set; }
    public string StableRepresentationGuid { get; set; }
    public Reference R { get; set; }
    public XYZ N { get; set; }
    public XYZ C { get; set; }
    public Plane P { get; set; }
    public Plane PlaneByCenter { get; set; }
    public List<JoinedFacesInfo> JoinedFaces { get; set; } = new List<JoinedFacesInfo>();
    /// <summary>The frame a host-face model works out for the face and hands back.</summary>
    public ValueObjects.FrameVectorBase FaceVectors { get; set; }

    private List<Edge> _edgesAll;
    public List<Edge> EdgesAll => _edgesAll ??= F?.EdgeLoops.Cast<EdgeArray>().SelectMany(l => l.Cast<Edge>()).ToList() ?? new List<Edge>();

    public List<Curve> EdgesAllAsCurves => EdgesAll.Select(e => T != null ? e.AsCurve().CreateTransformed(T) : e.AsCurve()).ToList();

    #region edges

    public bool ContainsEdgeCurve(Curve c) => FindEdgeCurve(c) != null;

    /// <summary>The edge curve with the same end points as c (either way round), or null.</summary>
    public Curve FindEdgeCurve(Curve c) => c == null ? null : EdgesAllAsCurves.FirstOrDefault(ec => SameEnds(ec, c));

    /// <summary>True when c lies along one of the edges (both its end points on that edge).</summary>
    public bool IsOnAnyEdgeCurve(Curve c) => c != null && EdgesAllAsCurves.Any(ec =>
        CurveUtils.IsOnCurve(ec, c.GetEndPoint(0), 0.001) && CurveUtils.IsOnCurve(ec, c.GetEndPoint(1), 0.001));

    /// <summary>The edges that lie in the plane.</summary>
    public List<Edge> ExtractEagesOnPlane(Plane plane) => EdgesAll.FindAll(e => PlaneUtils.IsCurveOnPlane(plane, Curve(this, e), 0.001));

    public bool IsConnectedToFace(FaceInfo other) => IsConnectedToFace(this, other);

    private static Curve Curve(FaceInfo fi, Edge e) => fi.T != null ? e.AsCurve().CreateTransformed(fi.T) : e.AsCurve();

    private static bool SameEnds(Curve a, Curve b)
    {
        XYZ a0 = a.GetEndPoint(0), a1 = a.GetEndPoint(1), b0 = b.GetEndPoint(0), b1 = b.GetEndPoint(1);
        return (a0.IsTwoPointsEqualByDoubleComparison(b0, Tolerance) && a1.IsTwoPointsEqualByDoubleComparison(b1, Tolerance))
            || (a0.IsTwoPointsEqualByDoubleComparison(b1, Tolerance) && a1.IsTwoPointsEqualByDoubleComparison(b0, Tolerance));
    }

    /// <summary>Whether b lies along a (both its ends on a).</summary>
    private static bool Overlaps(Curve a, Curve b) =>
        CurveUtils.IsOnCurve(a, b.GetEndPoint(0), 0.001) && CurveUtils.IsOnCurve(a, b.GetEndPoint(1), 0.001);

    /// <summary>The edge of f1 whose curve is also an edge of f2 (same end points), or null.</summary>
    public static Edge GetConnectionEdge(FaceInfo f1, FaceInfo f2)
    {
        if (f1 == null || f2 == null || f1.GUID == f2.GUID) return null;
        return f1.EdgesAll.FirstOrDefault(e => f2.EdgesAllAsCurves.Any(c => SameEnds(Curve(f1, e), c)));
    }

    public static bool IsConnectedToFace(FaceInfo f1, FaceInfo f2)
    {
        Edge edge = null;
        return IsConnectedToFace(f1, f2, ref edge);
    }

    /// <summary>Joined along a whole common edge.</summary>
    public static bool IsConnectedToFace(FaceInfo f1, FaceInfo f2, ref Edge jointEdge)
    {
        jointEdge = GetConnectionEdge(f1, f2);
        return jointEdge != null;
    }

    /// <summary>Joined along a whole common edge, or along part of one (an edge of one lying along an edge of the other).</summary>
    public static bool IsConnectedToFaceFullyOrPartially(FaceInfo f1, FaceInfo f2, ref Edge jointEdge)
    {
        if (IsConnectedToFace(f1, f2, ref jointEdge)) return true;
        if (f1 == null || f2 == null || f1.GUID == f2.GUID) return false;
        jointEdge = f1.EdgesAll.FirstOrDefault(e => f2.EdgesAllAsCurves.Any(c => Overlaps(c, Curve(f1, e)) || Overlaps(Curve(f1, e), c)));
        return jointEdge != null;
    }

    public static FaceInfo FindConnectedFace(FaceInfo fi, List<FaceInfo> faces) => faces?.FirstOrDefault(x => IsConnectedToFace(fi, x));

    public static FaceInfo FindFaceByEdge(List<FaceInfo> faces, Edge edge)
    {
        if (faces == null || edge == null) return null;
        return faces.FirstOrDefault(f => f.EdgesAll.Contains(edge)) ?? faces.FirstOrDefault(f => f.FindEdgeCurve(edge.AsCurve()) != null);
    }

    /// <summary>Every edge along which two of the faces meet, each once.</summary>
    public static List<Edge> FindAllConectionEdges(List<FaceInfo> faces)
    {
        List<Edge> result = new List<Edge>();
        if (faces.IsNullOrEmptyIList()) return result;
        for (int i = 0; i < faces.Count; i++)
            for (int k = i + 1; k < faces.Count; k++)
            {
                Edge e = GetConnectionEdge(faces[i], faces[k]);
                if (e != null && !result.Any(r => SameEnds(r.AsCurve(), e.AsCurve()))) result.Add(e);
            }
        return result;
    }

    /// <summary>The faces with their element and transform, for measuring them.</summary>
    public static List<FaceAndTransfom> ConvertToFaceAndTransfoms(List<FaceInfo> faces) =>
        faces?.Where(f => f?.F != null).Select(f => new FaceAndTransfom(f.F, f.T) { Element = f.E }).ToList() ?? new List<FaceAndTransfom>();

    /// <summary>The edges of the main face along which the cut faces meet it.</summary>
    public static List<Edge> ExtractEagesOnFace(FaceInfo mainFace, List<FaceInfo> cutFaces)
    {
        if (mainFace == null || cutFaces == null) return new List<Edge>();
        return mainFace.EdgesAll.FindAll(e => cutFaces.Any(cf => cf.GUID != mainFace.GUID && cf.EdgesAllAsCurves.Any(c => Overlaps(Curve(mainFace, e), c) || Overlaps(c, Curve(mainFace, e)))));
    }

    public static bool IsClosedLoopOnMainFace(FaceInfo mainFace, List<FaceInfo> cutFaces)
    {
        List<Edge> edges = null;
        return IsClosedLoopOnMainFace(mainFace, cutFaces, ref edges);
    }

    /// <summary>
    /// Whether the edges where the cut faces meet the main face close into a loop (every end point
    /// shared by two of them); those edges are handed back.
    /// </summary>
    public static bool IsClosedLoopOnMainFace(FaceInfo mainFace, List<FaceInfo> cutFaces, ref List<Edge> edges)
    {
        edges = ExtractEagesOnFace(mainFace, cutFaces);
        if (edges.Count == 0) return false;
        List<XYZ> ends = edges.SelectMany(e => new[] { e.AsCurve().GetEndPoint(0), e.AsCurve().GetEndPoint(1) }).ToList();
        if (edges.Count == 1) return !edges[0].AsCurve().IsBound || ends[0].IsTwoPointsEqualByDoubleComparison(ends[1], Tolerance);
        return ends.All(p => ends.Count(o => o.IsTwoPointsEqualByDoubleComparison(p, Tolerance)) >= 2);
    }

    #endregion

    #region normals and directions

    /// <summary>Faces whose normal points along the direction (transformed first when t is given).</summary>
    public static List<FaceInfo> FindFacesByDirection(XYZ direction, Transform t, List<FaceInfo> faces)
    {
        if (direction == null || faces == null) return new List<FaceInfo>();
        XYZ dir = t != null ? t.OfVector(direction) : direction;
        return faces.FindAll(f => f.N != null && f.N.IsVectorsEqual(dir));
    }

    /// <summary>Faces grouped by normal; with anySide, opposite normals fall into one group.</summary>
    public static Dictionary<XYZ, List<FaceInfo>> GroupFacesByNormals(List<FaceInfo> faces, bool anySide)
    {
        Dictionary<XYZ, List<FaceInfo>> result = new Dictionary<XYZ, List<FaceInfo>>();
        foreach (FaceInfo fi in faces ?? new List<FaceInfo>())
        {
            XYZ key = result.Keys.FirstOrDefault(k => anySide ? k.IsVectorsEqualAnySide(fi.N) : k.IsVectorsEqual(fi.N));
            if (key == null) result[fi.N] = new List<FaceInfo>() { fi };
            else result[key].Add(fi);
        }
        return result;
    }

    /// <summary>True when each face meeting another meets it at a right angle, and some do meet.</summary>
    public static bool CheckIfConnectedFacesArePerpendicular(List<FaceInfo> faces)
    {
        bool anyConnection = false;
        for (int i = 0; i < faces.Count; i++)
            for (int k = i + 1; k < faces.Count; k++)
            {
                if (!IsConnectedToFace(faces[i], faces[k])) continue;
                anyConnection = true;
                if (!Math.Abs(faces[i].N.DotProduct(faces[k].N)).IsDoubleEqual(0d)) return false;
            }
        return anyConnection;
    }

    /// <summary>Faces ordered by how far their centres lie from the start point along the direction.</summary>
    public static List<FaceInfo> OrderFacesByDirectionByFaceCenterCorrect(List<FaceInfo> faces, XYZ startPoint, XYZ direction, Transform t)
    {
        XYZ dir = t != null ? t.OfVector(direction) : direction;
        return faces.OrderBy(f => (f.C - startPoint).DotProduct(dir)).ToList();
    }

    /// <summary>
    /// For two faces meeting along an edge, the vector on each face from that edge into the face
    /// (perpendicular to the edge, in the face's plane).
    /// </summary>
    public static void GetVectorsOnConnectedFaces(FaceInfo f1, FaceInfo f2, ref XYZ v1, ref XYZ v2, double shortCurveTolerance)
    {
        Edge edge = GetConnectionEdge(f1, f2);
        if (edge == null || !(Curve(f1, edge) is Line line)) return;
        XYZ mid = line.Evaluate(0.5, true);
        v1 = FaceUtils.GetVectorToFaceInsideFromPointAndLine(mid, line.Direction.CrossProduct(f1.N).Normalize(), f1.F, shortCurveTolerance);
        v2 = FaceUtils.GetVectorToFaceInsideFromPointAndLine(mid, line.Direction.CrossProduct(f2.N).Normalize(), f2.F, shortCurveTolerance);
    }

    /// <summary>
    /// Of two joined faces, the one lying on the left (its inner vector pointing against the left
    /// normal) becomes the main face; both vectors run along the faces, perpendicular to the top normal's edge.
    /// </summary>
    public static void GetAndDefineLeftRightFaceAndVector(XYZ topNormal, XYZ leftNormal, ref FaceInfo main, ref FaceInfo minor, ref XYZ leftVector, ref XYZ rightVector, double shortCurveTolerance)
    {
        XYZ v1 = null, v2 = null;
        GetVectorsOnConnectedFaces(main, minor, ref v1, ref v2, shortCurveTolerance);
        if (v1 == null || v2 == null) return;
        if (v1.DotProduct(leftNormal) < v2.DotProduct(leftNormal))
        {
            (main, minor) = (minor, main);
            (v1, v2) = (v2, v1);
        }
        leftVector = v1;
        rightVector = v2;
    }

    /// <summary>
    /// The slope vector runs down the face plane (the fall of global Z on it); the right vector is
    /// the level one across it, so that right × slope gives the normal.
    /// </summary>
    public static void DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(FaceInfo fi, Plane p, out XYZ slopeDirection, out XYZ rightDirection)
    {
        slopeDirection = rightDirection = null;
        XYZ n = p?.Normal ?? fi?.N;
        if (n == null) return;
        XYZ level = XYZ.BasisZ.CrossProduct(n);
        if (level.IsZeroLength()) return;
        rightDirection = level.Normalize();
        slopeDirection = n.CrossProduct(rightDirection).Normalize();
    }

    public static void DefineRightDirectionVectorByFacePlaneAndSlopeDirection(FaceInfo fi, Plane p, XYZ slopeDirection, out XYZ rightDirection)
    {
        XYZ n = p?.Normal ?? fi?.N;
        rightDirection = n == null || slopeDirection == null ? null : slopeDirection.CrossProduct(n).Normalize();
    }

    #endregion

    #region collecting

    public static List<FaceInfo> GetFacesAll(List<Solid> solids)
    {
        List<FaceInfo> result = new List<FaceInfo>();
        foreach (Solid solid in solids ?? new List<Solid>())
            foreach (Face face in FaceUtils.GetFacesAll(solid))
                result.Add(new FaceInfo(face));
        return result;
    }

    /// <summary>The host's faces on the layer's side, as the host reports them (HostObjectUtils).</summary>
    public static List<FaceInfo> GetFacesInfo(HostObject host, LayerType layer)
    {
        IList<Reference> references = layer switch
        {
            LayerType.Top => HostObjectUtils.GetTopFaces(host),
            LayerType.Bottom => HostObjectUtils.GetBottomFaces(host),
            LayerType.Exterior => HostObjectUtils.GetSideFaces(host, ShellLayerType.Exterior),
            LayerType.Interior => HostObjectUtils.GetSideFaces(host, ShellLayerType.Interior),
            LayerType.Side => HostObjectUtils.GetSideFaces(host, ShellLayerType.Exterior).Concat(HostObjectUtils.GetSideFaces(host, ShellLayerType.Interior)).ToList(),
            _ => new List<Reference>(),
        };
        List<FaceInfo> result = new List<FaceInfo>();
        foreach (Reference r in references ?? new List<Reference>())
            if (host.GetGeometryObjectFromReference(r) is Face face)
                result.Add(new FaceInfo(face, host) { R = r });
        return result;
    }

    public static List<FaceInfo> GetPlanarFacesInfo(HostObject host, LayerType layer) => GetFacesInfo(host, layer).FindAll(x => x.F is PlanarFace);

    public static List<XYZ> CollectAllCutFacesPoints(List<FaceInfo> faces)
    {
        List<XYZ> points = new List<XYZ>();
        foreach (FaceInfo fi in faces ?? new List<FaceInfo>())
            foreach (Curve c in fi.EdgesAllAsCurves)
                points.AddRange(c.Tessellate());
        return PointUtils.GetDistinctPoints(points);
    }

    /// <summary>The faces split into groups of faces joined to one another (directly or through others).</summary>
    public static List<List<FaceInfo>> GroupByJoinedFaces(List<FaceInfo> faces)
    {
        List<List<FaceInfo>> groups = new List<List<FaceInfo>>();
        List<FaceInfo> left = new List<FaceInfo>(faces ?? new List<FaceInfo>());
        while (left.Count > 0)
        {
            List<FaceInfo> group = new List<FaceInfo>() { left[0] };
            left.RemoveAt(0);
            for (int i = 0; i < group.Count; i++)
            {
                List<FaceInfo> joined = left.FindAll(x => IsConnectedToFace(group[i], x) || IsConnectedToFace(x, group[i]));
                group.AddRange(joined);
                left.RemoveAll(joined.Contains);
            }
            groups.Add(group);
        }
        return groups;
    }

    #endregion
}
