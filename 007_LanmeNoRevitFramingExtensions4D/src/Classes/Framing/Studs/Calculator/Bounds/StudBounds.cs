/*
 * Joins two StudBound planes into one gap and tests points against them. Draw places a 20-unit
 * line along Z at each bound origin so the pair can be seen in the model.
 */
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

public class StudBounds
{
    public StudBound Bound1;
    public StudBound Bound2;


    public StudBounds(StudBound plane1, StudBound plane2)
    {
        Bound1 = plane1;
        Bound2 = plane2;
    }

    public bool IsPointBetweenBounds(XYZ point,
        bool pointOnBoundPlaneShouldBeConsideredAsInsideBounds = true)
    {
        var boundsAsPlanes = new TwoBoundingPlanes(Bound1.Plane, Bound2.Plane);
        // The bound planes count as inside unless the caller passes false.
        return boundsAsPlanes.IsPointBetweenBounds(point,
            pointOnBoundPlaneShouldBeConsideredAsInsideBounds);
    }

    public void Draw(Document doc)
    {
        Geometry.DrawUtils.DrawLine(doc, Bound1.Plane.Origin,
            Bound1.Plane.Origin + (XYZ.BasisZ * 20));

        Geometry.DrawUtils.DrawLine(doc, Bound2.Plane.Origin,
            Bound2.Plane.Origin + (XYZ.BasisZ * 20));
    }
}
