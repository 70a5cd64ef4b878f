/*
 * Builds the bounding planes of one frame for CNC export.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
    public interface IParsedFrameBoundingPlanesProvider : IValueProvider<ICncFrame, BoundingPlanes>
    {
    }
}
