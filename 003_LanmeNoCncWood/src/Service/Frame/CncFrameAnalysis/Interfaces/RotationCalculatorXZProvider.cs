/*
 * Always returns the XZ transform, whatever the frame holds. RotationCalculatorFactory hands out
 * this provider for the two saw types it lists.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    public class RotationCalculatorXZProvider : IRotationCalculatorProvider
    {
        public System.Func<BoundingPlanes, Transform> Provide(IParsedHost item)
        {
            return FrameAnalyzerFactoryUtils.TranformToXZ;
        }
    }
}
