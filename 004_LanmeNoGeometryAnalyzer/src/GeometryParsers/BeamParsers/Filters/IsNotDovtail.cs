/*
 * Admits an element only when it is neither a dovetail mortise, a dovetail tenon nor a rounded
 * tenon by the parsers' static checks. The element is cast with as, so the checks receive null for
 * anything that is not a FamilyInstance. Any exception makes Belongs return false, excluding the
 * element. Reset does nothing because the filter keeps no state.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Filters
{
    public class IsNotDovtail : IFilter<Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        public bool Belongs(Element item)
        {
            try
            {
                return !DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(item as FamilyInstance) &&
                        !DovtailTenonByDovtailDetailCutParser.IsDovtailTenonsElement(item as FamilyInstance) &&
                          !TenonByDetailCutParser.IsRoundedTenon(item as FamilyInstance);
            }
            catch
            {

            }
            return false;
        }

        public void Reset()
        {
            
        }
    }
}
