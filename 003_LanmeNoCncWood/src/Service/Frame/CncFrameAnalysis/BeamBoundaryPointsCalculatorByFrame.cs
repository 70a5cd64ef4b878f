/*
 * Finds six reference points of a parsed member against a parsed frame: bottom-left, bottom-right
 * and bottom-centre, and the same three at the top. It then recalculates each point against the
 * frame's left, bottom and back bounding planes. Both the model points and the frame-relative
 * points go into the result.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public class BeamBoundaryPointsCalculatorByFrame : IParsedElementBoundaryPointsCalculatorByFrame
{
    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedElement pb)
    {
        // Corners are searched on the frame's back plane. The bottom-left corner passes
        // LeftToRight and BottomToTop, and the right and top corners pass the negated vectors
        // instead.
        XYZ BLP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight, frame.Frame.GetFrameVectors().BottomToTop, frame.BP.Back);
        XYZ BRP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight.Negate(), frame.Frame.GetFrameVectors().BottomToTop, frame.BP.Back);
        // Centres are midpoints; for example, corners at x 0 and x 2 give a centre at x 1.
        XYZ BCP = PointUtils.GetMiddlePoint(BLP, BRP);

        XYZ TLP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight, frame.Frame.GetFrameVectors().BottomToTop.Negate(), frame.BP.Back);
        XYZ TRP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight.Negate(), frame.Frame.GetFrameVectors().BottomToTop.Negate(), frame.BP.Back);
        XYZ TCP = PointUtils.GetMiddlePoint(TLP, TRP);

        // Every point is recalculated from the same left, bottom and back planes with the same
        // false flag, so all six share one reference.
        XYZ bLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(BLP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        XYZ bRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(BRP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        XYZ bCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(BCP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);

        XYZ tLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(TLP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        XYZ tRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(TRP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        XYZ tCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(TCP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);

        return new BoundaryPointsByFrame() { BLP = BLP, BRP = BRP, BCP = BCP, TLP = TLP, TRP = TRP, TCP = TCP, BLPbyFrameBP = bLPbyFrameBP, BRPbyFrameBP = bRPbyFrameBP, BCPbyFrameBP = bCPbyFrameBP, TLPbyFrameBP = tLPbyFrameBP, TRPbyFrameBP = tRPbyFrameBP, TCPbyFrameBP = tCPbyFrameBP };
    }
}
