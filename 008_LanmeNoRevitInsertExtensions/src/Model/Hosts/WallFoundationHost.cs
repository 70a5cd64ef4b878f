/*
 * Treats a wall footing as a floor-like host, built with the base flag set to true, whose
 * location-line direction is the vector of its analytical element's curve in model coordinates.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts;

public class WallFoundationHost : FloorHost
{
    private WallFoundation _wallFoundation;
    public WallFoundationHost(WallFoundation element, Document currentProjectDocument)
        : base(element, currentProjectDocument, true) => _wallFoundation = element;

    public override XYZ GetLocationLineDirection()
    {
        return ToModelCoordinates(AnalyticalModelUtilities.GetAnalyticalElement(Element.Instance).GetCurve().GetVectorOfCurve());
    }
}
