/*
 * Picks the transform that rotates a frame's bounding planes for machining, based on what the
 * frame hosts. The checks run in a fixed order and the first match wins: three fixed host category
 * ids, then assemblies made only of parts, then only walls or trusses, then only floors/ceilings
 * or roofs, then only views. Anything else, such as a mix of walls and floors, gets VoidTransform.
 */
using System.Linq;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    public class RotationCalculatorProvider : IRotationCalculatorProvider
    {
        public System.Func<BoundingPlanes, Transform> Provide(IParsedHost item)
        {
            if (item.Frame.GetHostElement().Category.Id.IntOrLong() == -2001320 ||
                item.Frame.GetHostElement().Category.Id.IntOrLong() == -2001330 ||
                item.Frame.GetHostElement().Category.Id.IntOrLong() == -2009030)
            {
                return FrameAnalyzerFactoryUtils.TranformToXZ;
            }

            // All is true for an empty sequence, so a frame with no assembly host elements takes
            // this XZ branch before any later check.
            if (item.Frame.GetAssemblyHostElements().All(x => x is Part))
                return FrameAnalyzerFactoryUtils.TranformToXZ;

            if (item.Frame.GetAssemblyHostElements().All(x => x is Wall) || item.Frame.GetAssemblyHostElements().All(x => x is Truss))
                return FrameAnalyzerFactoryUtils.TranformToX;

            if (item.Frame.GetAssemblyHostElements().All(x => x is CeilingAndFloor) || item.Frame.GetAssemblyHostElements().All(x => x is RoofBase))
                return FrameAnalyzerFactoryUtils.TranformToXYZ;

            if (item.Frame.GetAssemblyHostElements().All(x => x is View))
                return FrameAnalyzerFactoryUtils.TranformToXZ;

            return FrameAnalyzerFactoryUtils.VoidTransform;
        }
    }
}
