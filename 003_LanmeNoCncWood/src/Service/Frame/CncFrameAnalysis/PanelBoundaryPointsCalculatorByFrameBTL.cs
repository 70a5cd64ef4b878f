/*
 * Builds a sheathing panel's corner and middle points for the frame. When the panel has a face
 * whose normal points against the frame normal, the corners are first moved onto that face. The
 * relative coordinates come from the injected IPointByFrameBoundigPlanesProvider, which receives
 * the frame, its bounding planes and each point.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

using LanmeNo.GeometryAnalyzer.Models;

public class PanelBoundaryPointsCalculatorByFrameBTL : IParsedElementBoundaryPointsCalculatorByFrame
{
    private readonly IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;

    private DocumentContainer _docH;

    public PanelBoundaryPointsCalculatorByFrameBTL(DocumentContainer docH, IPointByFrameBoundigPlanesProvider pointByFrameBoundigPlanesProvider)
    {
        this._docH = docH;
        this._pointByFrameBoundigPlanesProvider = pointByFrameBoundigPlanesProvider;
    }

    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedElement sheat)
    {
        var bp = new BoundaryPointsByFrame
        {
            BLP = sheat.BP.BLP,
            TLP = sheat.BP.TLP,
            TRP = sheat.BP.TRP,
            BRP = sheat.BP.BRP,
        };

        // FindPlaneByNormal looks for the panel face facing opposite to frame.FrameVectors.Normal.
        // If none is found, the corners stay as they were copied above.
        Plane? p = sheat.BP.FindPlaneByNormal(frame.FrameVectors.Normal.Negate(), false);
        if (p != null)
        {
            bp.BLP = bp.BLP.GetOnPlane(p);
            bp.TLP = bp.TLP.GetOnPlane(p);
            bp.TRP = bp.TRP.GetOnPlane(p);
            bp.BRP = bp.BRP.GetOnPlane(p);
        }

        // The middle points use the bp corners, which may have been
        // projected just above.
        bp.BCP = PointUtils.GetMiddlePoint(bp.BLP, bp.BRP);
        bp.TCP = PointUtils.GetMiddlePoint(bp.TLP, bp.TRP);
        // Every call gets the same frame and frame.BP, so the provider alone decides how each
        // point is expressed.
        bp.BLPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, bp.BLP));
        bp.BRPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, bp.BRP));
        bp.BCPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, bp.BCP));

        bp.TLPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, bp.TLP));
        bp.TRPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, bp.TRP));
        bp.TCPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, bp.TCP));

        return bp;
    }
}
