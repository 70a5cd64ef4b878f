// Stands in for Revit's Autodesk.Revit.DB.DimensionStyleType.
namespace Autodesk.Revit.DB
{
    public enum DimensionStyleType { Linear, Angular, Radial, ArcLength, SpotElevation, SpotCoordinate, SpotSlope, Diameter, AlignmentStationLabel, LinearFixed }
}
