using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths
{
    /// <summary>
    /// Bird mouths as BTL/BTLx take them: any notch of two faces, both inclinations measured from the
    /// reference side's start direction, so a square notch lying symmetric has 45° and 135°.
    /// </summary>
    public class BirdMouthCutBTLx : ICutParser
    {
        /// <summary>
        /// Whether the cut position is recalculated from the sides the cut faces touch. Off for bird
        /// mouths on an edge, whose position comes from the predicate.
        /// </summary>
        public bool CorrectPosition { get; set; } = true;

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var birdMouths = BirdMouthCutHundegger.CalculateBirdMouths(beamM, cut, CorrectPosition);

                birdMouths.ForEach(x => x.Inclination2 = Math.PI - x.Inclination2);

                return birdMouths.Cast<ICut>().ToList();
            }
            catch { }

            return new List<ICut>();
        }
    }
}
