/*
 * Turns the laps of a detail seat cut parser into the BTL way of measuring: the insertion point
 * moves from the lap's centre to its start (the end nearer the beam's start), and the distances
 * follow it. DistanceFromStartByCenter keeps the centre.
 */
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class SeatCutParserByDetailBTL : ICutParser
    {
        private ICutParser _byDetailCutParser;

        public SeatCutParserByDetailBTL(ICutParser byDetailCutParser)
        {
            _byDetailCutParser = byDetailCutParser;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var cuts = _byDetailCutParser.Calculate(beamM, cut);
                if (!CollectionUtils.IsNullOrEmptyIList(cuts))
                {
                    cuts.ForEach(x => ToBtl(beamM, x as SeatCut));
                    return cuts;
                }
            }
            catch { }

            return new List<ICut>();
        }

        internal static void ToBtl(IParsedElement beamM, SeatCut lap)
        {
            if (lap?.AngleDir == null)
            {
                return;
            }

            lap.InsertionPoint = lap.InsertionPoint + lap.AngleDir.Negate() * (lap.CutLenght / 2);
            lap.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(lap.InsertionPoint, beamM.BP.StartPlaneForDistance);
            lap.DistanceFromReferenceSide = lap.InsertionPoint.DistanceTo(lap.RightSidePlane.PointProjectionOnPlane(lap.InsertionPoint));
        }
    }
}
