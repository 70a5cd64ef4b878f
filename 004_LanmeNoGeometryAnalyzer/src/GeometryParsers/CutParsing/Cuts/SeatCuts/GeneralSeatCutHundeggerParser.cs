/*
 * Turns the laps of a general seat cut parser into the Hundegger way of measuring (length
 * orientation "center"): the insertion point moves from the lap's corner to the middle of its
 * length, and the distances from the beam's start and from the reference side are taken there.
 * With profileContourForNotFlatSeat set, a lap whose seat face does not lie flat on its side (the
 * one-face case: a single slanted face) goes to ProfileContourParser instead, when that finds a cut.
 */
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class GeneralSeatCutHundeggerParser : ICutParser
    {
        private ICutParser _generalSeatCutParser;
        private bool _profileContourForNotFlatSeat;

        public GeneralSeatCutHundeggerParser(ICutParser generalSeatCutParser, bool profileContourForNotFlatSeat)
        {
            _generalSeatCutParser = generalSeatCutParser;
            _profileContourForNotFlatSeat = profileContourForNotFlatSeat;
        }

        public ICutParser ProfileContourParser { get; set; }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                return Convert(beamM, cut, _generalSeatCutParser.Calculate(beamM, cut), _profileContourForNotFlatSeat, ProfileContourParser, ToCentre);
            }
            catch { }

            return new List<ICut>();
        }

        /// <summary>
        /// Each lap measured by toMachine; a lap that is not flat on its side is replaced by what the
        /// profile contour parser finds for the cut, when asked to and when it finds anything.
        /// Other cuts pass unchanged.
        /// </summary>
        internal static List<ICut> Convert(IParsedElement beamM, CutInfo cut, List<ICut> cuts, bool profileContourForNotFlatSeat,
            ICutParser profileContourParser, System.Action<IParsedElement, SeatCut> toMachine)
        {
            var result = new List<ICut>();
            if (CollectionUtils.IsNullOrEmptyIList(cuts))
            {
                return result;
            }

            foreach (var item in cuts)
            {
                if (item is SeatCut lap)
                {
                    if (profileContourForNotFlatSeat && profileContourParser != null && !IsFlat(lap))
                    {
                        var contour = profileContourParser.Calculate(beamM, lap.CutData ?? cut);
                        if (!CollectionUtils.IsNullOrEmptyIList(contour))
                        {
                            result.AddRange(contour);
                            continue;
                        }
                    }

                    toMachine(beamM, lap);
                }

                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// The seat face lies parallel to the side the lap is machined from (a lap whose seat face is
        /// not known counts as flat).
        /// </summary>
        internal static bool IsFlat(SeatCut lap) =>
            lap.CenterFace?.N == null || lap.CutPositionPlane == null || lap.CenterFace.N.AreEqualInAnyDirection(lap.CutPositionPlane.Normal);

        /// <summary>
        /// The general parsers measure from the lap's corner on the reference side nearest the start;
        /// Hundegger measures from the middle of the lap's length, half of it further along AngleDir.
        /// </summary>
        internal static void ToCentre(IParsedElement beamM, SeatCut lap)
        {
            if (lap.AngleDir == null || lap.InsertionPoint == null || lap.RightSidePlane == null)
            {
                return;
            }

            lap.InsertionPoint = lap.InsertionPoint + lap.AngleDir * (lap.CutLenght / 2);
            lap.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(lap.InsertionPoint, beamM.BP.StartPlaneForDistance);
            lap.DistanceFromReferenceSide = lap.InsertionPoint.DistanceTo(lap.RightSidePlane.PointProjectionOnPlane(lap.InsertionPoint));
        }
    }
}
