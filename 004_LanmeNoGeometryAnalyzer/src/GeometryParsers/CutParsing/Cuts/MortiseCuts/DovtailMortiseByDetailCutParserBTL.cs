/*
 * A dovetail mortise or dovetail rectangle mortise detail, as a dovetail mortise measured the BTL
 * way: its angle is the turn of the dovetail's run (the detail's normal) from the member's
 * location line, on the side it opens to.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    public class DovtailMortiseByDetailCutParserBTL : ICutParser
    {
        private DocumentContainer _docH;

        public DovtailMortiseByDetailCutParserBTL(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var detail = cut?.CuttingElement as FamilyInstance;
                if (DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(detail) || DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(detail))
                {
                    var mortise = DovtailMortiseByDetailCutParser.CreateDovtailMortiseFromElement(beamM, detail, cut);
                    if (mortise != null)
                    {
                        var run = CutsByDetailsHelperUtils.GetDetailNormalByPriority(detail);
                        mortise.Angle = AngleUtils.RecalculateAngle(run.AngleOnPlaneTo(beamM.LoctionLineDirection(), mortise.CutPositionPlane.Normal));
                        return new List<ICut>() { mortise };
                    }
                }
            }
            catch { }

            return new List<ICut>();
        }
    }
}
