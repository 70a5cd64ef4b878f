/*
 * What an adjuster needs: the frame's vectors and bounding planes, the beam and its vectors.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public class PositionVectorsByFrameAdjusterArgs
{
    public PositionVectorsByFrameAdjusterArgs(FrameVectorBase frameVectors, BoundingPlanes frameBP, Element e, PositionVectors pv)
    {
        FrameVectors = frameVectors;
        FrameBP = frameBP;
        E = e;
        PV = pv;
    }

    public FrameVectorBase FrameVectors { get; }
    public BoundingPlanes FrameBP { get; }
    public Element E { get; }
    public PositionVectors PV { get; }
}
