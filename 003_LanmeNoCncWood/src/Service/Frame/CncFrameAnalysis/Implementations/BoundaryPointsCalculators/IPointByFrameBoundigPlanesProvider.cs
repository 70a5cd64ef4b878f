/*
 * Gives a point's coordinates relative to the frame's bounding planes, each export format
 * choosing the planes and rotation directions it measures against.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators
{
    using Autodesk.Revit.DB;

    public interface IPointByFrameBoundigPlanesProvider
    {
        XYZ Provide(PointByFrameBoundigPlanesProviderArgs item);
    }
}
