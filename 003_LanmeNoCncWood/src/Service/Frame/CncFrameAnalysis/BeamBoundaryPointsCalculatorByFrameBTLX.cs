/*
 * Finds the corner and centre points of a parsed member on the frame's front bounding plane and
 * converts each to frame-relative coordinates through an injected point provider. While
 * converting, it tightens the shared PlaneUtils.TRESHOLD to 0.001 and puts the previous value back
 * before returning. The bottom-left point finally comes from the member's bounding side lines
 * rather than from the corner search.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public class BeamBoundaryPointsCalculatorByFrameBTLX : IParsedElementBoundaryPointsCalculatorByFrame
{
    /// <summary>
    /// Maps a model point to a point relative to the frame's bounding planes; it is called once for
    /// each of the six points.
    /// </summary>
    private IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;

    public BeamBoundaryPointsCalculatorByFrameBTLX(IPointByFrameBoundigPlanesProvider pointByFrameBoundigPlanesProvider)
    {
        _pointByFrameBoundigPlanesProvider = pointByFrameBoundigPlanesProvider;
    }

    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedElement pb)
    {
        // Corners are searched on the frame's front plane. The left and bottom corners pass
        // LeftToRight and BottomToTop, and the right and top corners pass the negated vectors.
        XYZ BLP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight, frame.Frame.GetFrameVectors().BottomToTop, frame.BP.Front);
        XYZ BRP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight.Negate(), frame.Frame.GetFrameVectors().BottomToTop, frame.BP.Front);
        // This midpoint is taken before BLP is replaced below, so it stays the centre of the two
        // searched bottom corners.
        XYZ BCP = PointUtils.GetMiddlePoint(BLP, BRP);

        XYZ TLP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight, frame.Frame.GetFrameVectors().BottomToTop.Negate(), frame.BP.Front);
        XYZ TRP = pb.FindCorner(frame.Frame.GetFrameVectors().LeftToRight.Negate(), frame.Frame.GetFrameVectors().BottomToTop.Negate(), frame.BP.Front);

        XYZ TCP = PointUtils.GetMiddlePoint(TLP, TRP);

        // The current threshold is saved here so it can be restored after the projections.
        var pc = PlaneUtils.TRESHOLD;
        PlaneUtils.TRESHOLD = 0.001;

        // Recomputes the member's bounding side lines, which the next line reads.
        pb.BP.CalculateBoundingSideLines();
        // BLP becomes the start point of that line, and this replaced value is both projected and
        // returned.
        BLP = pb.BP.TableFenceOpositeL.GetEndPoint(0);

        //try to project BLP by sides from Frame by table fence opposite line in BP via normal
        XYZ BLPFrame = _pointByFrameBoundigPlanesProvider.Provide(new LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators.PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, BLP));
        //try to project BRP by sides from Frame by table fence opposite line in BP via normal
        XYZ BRPFrame = _pointByFrameBoundigPlanesProvider.Provide(new LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators.PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, BRP));
        //try to project BCP by sides from Frame by table fence opposite line in BP via normal
        XYZ BCPFrame = _pointByFrameBoundigPlanesProvider.Provide(new LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators.PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, BCP));
        //try to project TLP by sides from Frame by table fence opposite line in BP via normal
        XYZ TLPFrame = _pointByFrameBoundigPlanesProvider.Provide(new LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators.PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, TLP));
        //try to project TRP by sides from Frame by table fence opposite line in BP via normal
        XYZ TRPFrame = _pointByFrameBoundigPlanesProvider.Provide(new LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators.PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, TRP));
        //try to project TCP by sides from Frame by table fence opposite line in BP via normal
        XYZ TCPFrame = _pointByFrameBoundigPlanesProvider.Provide(new LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators.PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, TCP)); ;

        // Restores the saved threshold so later PlaneUtils calls use the previous tolerance.
        PlaneUtils.TRESHOLD = pc;

        return new BoundaryPointsByFrame() { BLP = BLP, BRP = BRP, BCP = BCP, TLP = TLP, TRP = TRP, TCP = TCP, BLPbyFrameBP = BLPFrame, BRPbyFrameBP = BRPFrame, BCPbyFrameBP = BCPFrame, TLPbyFrameBP = TLPFrame, TRPbyFrameBP = TRPFrame, TCPbyFrameBP = TCPFrame };
    }
}
