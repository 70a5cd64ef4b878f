/*
 * Takes a sheathing panel's four corners straight from its own bounding-plane data and adds the
 * middle points of its bottom and top edges. It then passes all six points through
 * RecalculatePointByPlanes against the frame's Left, Bottom and Back planes. No translation
 * follows, so the relative values are exactly what that call returns.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;

using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public class PanelBoundaryPointsCalculatorByFrame : IParsedElementBoundaryPointsCalculatorByFrame
{
    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedElement sheat)
    {
        // The corners are copied as they are. Nothing here checks their order or projects them
        // onto a face.
        var bp = new BoundaryPointsByFrame
        {
            BLP = sheat.BP.BLP,
            TLP = sheat.BP.TLP,
            TRP = sheat.BP.TRP,
            BRP = sheat.BP.BRP,
            BCP = PointUtils.GetMiddlePoint(sheat.BP.BLP, sheat.BP.BRP),
            TCP = PointUtils.GetMiddlePoint(sheat.BP.TLP, sheat.BP.TRP)
        };

        // All six calls use the same three frame planes and the same false flag. The bottom and
        // top groups differ only in the point passed.
        bp.BLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(bp.BLP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        bp.BRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(bp.BRP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        bp.BCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(bp.BCP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);

        bp.TLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(bp.TLP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        bp.TRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(bp.TRP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
        bp.TCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(bp.TCP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);

        return bp;
    }
}
