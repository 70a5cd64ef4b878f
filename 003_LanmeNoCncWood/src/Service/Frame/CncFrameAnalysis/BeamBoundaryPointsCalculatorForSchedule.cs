/*
 * Finds the four corners of a beam and the middle points of its bottom and top edges, then gives
 * all six points a second time relative to the beam's own bounding planes. Each corner comes from
 * CutParsingHelperUtils.FindCorner with a different sign pair of the frame's direction vectors.
 * The relative copies are all shifted by one translation, so the bottom-left corner becomes the
 * origin. The class holds no state.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public class BeamBoundaryPointsCalculatorForSchedule : IParsedElementBoundaryPointsCalculatorByFrame
{
    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedElement pb)
    {
        // The sign pair picks the corner: right corners use LeftToRight negated and top corners
        // use BottomToTop negated. All four calls share frame.BP.Back.
        XYZ BLP = CutParsingHelperUtils.FindCorner(pb,
            frame.Frame.GetFrameVectors().LeftToRight,
            frame.Frame.GetFrameVectors().BottomToTop,
            frame.BP.Back);

        XYZ BRP = CutParsingHelperUtils.FindCorner(pb,
            frame.Frame.GetFrameVectors().LeftToRight.Negate(),
            frame.Frame.GetFrameVectors().BottomToTop,
            frame.BP.Back);

        // BCP and TCP depend only on their two corners, so they follow any change to the
        // FindCorner arguments.
        XYZ BCP = PointUtils.GetMiddlePoint(BLP, BRP);

        XYZ TLP = CutParsingHelperUtils.FindCorner(pb,
            frame.Frame.GetFrameVectors().LeftToRight,
            frame.Frame.GetFrameVectors().BottomToTop.Negate(),
            frame.BP.Back);

        XYZ TRP = CutParsingHelperUtils.FindCorner(pb,
            frame.Frame.GetFrameVectors().LeftToRight.Negate(),
            frame.Frame.GetFrameVectors().BottomToTop.Negate(),
            frame.BP.Back);

        XYZ TCP = PointUtils.GetMiddlePoint(TLP, TRP);

        // Despite the ByFrameBP names, these points are worked out against pb's own Left, Bottom
        // and TopSide planes, not the frame's.
        XYZ BLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(BLP,
                                                              pb.BP.Left,
                                                              pb.BP.Bottom,
                                                              pb.BP.TopSide, false);

        // If the recalculated BLP is (2,3,0) and the raw BRP result is (10,3,0), t moves both by
        // (-2,-3,0), giving (0,0,0) and (8,0,0).
        Transform t = Transform.CreateTranslation(XYZ.Zero - BLPbyFrameBP);
        // t has to be built before this reassignment. Built afterwards from the zeroed value, it
        // would shift nothing.
        BLPbyFrameBP = t.OfPoint(BLPbyFrameBP);
        XYZ BRPbyFrameBP = t.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(BRP,
                                                     pb.BP.Left,
                                                     pb.BP.Bottom,
                                                     pb.BP.TopSide, false));

        XYZ BCPbyFrameBP = t.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(BCP,
                                                     pb.BP.Left,
                                                     pb.BP.Bottom,
                                                     pb.BP.TopSide, false));

        XYZ TLPbyFrameBP = t.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(TLP,
                                                     pb.BP.Left,
                                                     pb.BP.Bottom,
                                                     pb.BP.TopSide, false));

        XYZ TRPbyFrameBP = t.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(TRP,
                                                     pb.BP.Left,
                                                     pb.BP.Bottom,
                                                     pb.BP.TopSide, false));

        XYZ TCPbyFrameBP = t.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(TCP,
                                                     pb.BP.Left,
                                                     pb.BP.Bottom,
                                                     pb.BP.TopSide, false));

        // The model-space points are returned as found. Only the relative set carries the
        // translation.
        return new BoundaryPointsByFrame
        {
            BLP = BLP,
            BRP = BRP,
            BCP = BCP,
            TLP = TLP,
            TRP = TRP,
            TCP = TCP,

            BLPbyFrameBP = BLPbyFrameBP,
            BRPbyFrameBP = BRPbyFrameBP,
            BCPbyFrameBP = BCPbyFrameBP,
            TLPbyFrameBP = TLPbyFrameBP,
            TRPbyFrameBP = TRPbyFrameBP,
            TCPbyFrameBP = TCPbyFrameBP
        };
    }
}
