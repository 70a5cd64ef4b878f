/*
 * Bundles the point to convert, the bounding planes to measure it against and the parsed host,
 * which lets a provider choose planes by host type; all three are fixed at construction.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators
{
    using Autodesk.Revit.DB;
    using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
    using LanmeNo.GeometryAnalyzer.ValueObjects;

    public class PointByFrameBoundigPlanesProviderArgs
    {
        public XYZ P { get; private set; }
        public BoundingPlanes BP { get; private set; }

        public IParsedHost Frame { get; private set; }

        public PointByFrameBoundigPlanesProviderArgs(IParsedHost frame, BoundingPlanes bp, XYZ p)
        {
            this.Frame = frame;
            this.BP = bp;
            this.P = p;
        }
    }
}
