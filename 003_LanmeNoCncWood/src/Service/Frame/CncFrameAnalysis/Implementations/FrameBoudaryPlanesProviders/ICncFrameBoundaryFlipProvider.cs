/*
 * Builds the bounding planes of a frame as seen from its reverse side, for frames exported
 * flipped.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
    public interface ICncFrameBoundaryFlipProvider : IValueProvider<ICncFrame, BoundingPlanes>
    {
    }
}
