/*
 * Links a point reference to an edge and a face info, and derives the reference and direction
 * lazily from the edge unless they are set directly.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.ValueObjects;
public class PointAndReferenceEdgeFaceInfo
{
    private Reference _r;
    private XYZ _dir;
    public ReferenceLocation ReferenceType { get; set; }
    public FaceInfo FI { get; set; }
    public Edge E { get; set; }

    public Reference R
    {
        get
        {
            // Caches only a non-null result. While E is null, later reads retry, so an edge
            // assigned afterward is still picked up.
            _r ??= E?.Reference;
            return _r;
        }
        set { _r = value; }
    }

    public XYZ Dir
    {
        get
        {
            // A value assigned through the setter takes precedence over the edge's direction.
            _dir ??= (E?.AsCurve()).GetVectorOfCurve();
            return _dir;
        }
        set { _dir = value; }
    }
    public PointAndReference PointReference { get; set; }
}
