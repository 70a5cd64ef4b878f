/*
 * The tenon that fits a mortise detail (CNC command "mortise") of the member this one joins: the
 * mortise detail's connector is the middle of the mortise's mouth, where the tenon's shoulder sits,
 * and its size is the tenon's. Drill details nested in the mortise detail give the peg holes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    public partial class TenonByMortiseDetailCutParser : ICutParser
    {
        ICutParser _drillByDetailParser;

        public TenonByMortiseDetailCutParser(ICutParser drillByDetailParser)
        {
            _drillByDetailParser = drillByDetailParser;
        }

        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                if (cut != null && cut.Type == CutType.RoundedTenonByTenonMortise && MortiseByMortiseDetailCutParser.IsMortiseElement(cut.CuttingElement as FamilyInstance))
                {
                    return TenonByDetailCutParser.CreateTenonWithDrills(beam, cut, _drillByDetailParser);
                }
            }
            catch { }

            return new List<ICut>();
        }
    }
}
