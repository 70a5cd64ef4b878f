/*
 * A round opening as the Hundegger machines drill it: from a long side or from either end of
 * the member.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Enums;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts
{
    public class RoundCutParserHundeggerWithLeftRight : RoundCutParserGeneral
    {
        protected override List<CutPosition> AllowedSides => DrillCutByCylindricalFacesInfoParser.AllSides;
    }
}
