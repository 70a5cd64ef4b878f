/*
 * Calculate ignores both arguments and returns a new empty list on every call, so this parser
 * never produces a profile opening cut.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers
{
    public class ProfileOpeningCutParserHundeger: ICutParser
    {
        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            return new List<ICut>();
        }
    }
}
