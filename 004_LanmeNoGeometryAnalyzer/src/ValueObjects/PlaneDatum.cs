/*
 * Bundles a plane, a slope angle and frame vectors; nothing keeps them consistent.
 */
namespace LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

public class PlaneDatum
{
    public Plane P { get; set; }
    public double SlopeAngle { get; set; }
    public FrameVectorBase FV { get; set; }
}
