/*
 * Pairs two vectors as X and Y axes. The constructor takes the length vector first and stores it
 * as Y.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.ValueObjects;

public class FrameBasePlaneVectors
{
    public FrameBasePlaneVectors(XYZ frameLengthVector, XYZ frameExternalVector)
    {
        YVector = frameLengthVector;
        XVector = frameExternalVector;
    }

    public XYZ XVector { get; set; }
    public XYZ YVector { get; set; }
}
