/*
 * A round opening (a hole whose faces make one cylinder) drilled into one of the four long
 * sides of a member.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts
{
    public class RoundCutParserGeneral : ICutParser
    {
        /// <summary>The sides the drill may enter from.</summary>
        protected virtual List<CutPosition> AllowedSides { get; } = new List<CutPosition>
        {
            CutPosition.TopSide, CutPosition.FenceSide, CutPosition.TableSide, CutPosition.FenceOpSide
        };

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var cylinders = DrillCutByCylindricalFacesInfoParser.GroupByCylinder(cut.CutFaces);
                if (cylinders.Count == 1)
                {
                    var drill = DrillCutByCylindricalFacesInfoParser.CreateDrillCut(beamM, cut, cylinders[0], AllowedSides);
                    if (drill != null)
                        return new List<ICut> { drill };
                }
            }
            catch
            {
            }
            return new List<ICut>();
        }
    }
}
