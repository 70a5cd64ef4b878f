// Stands in for Revit's Autodesk.Revit.DB.Analysis.EnergyAnalysisDetailModel. No analysis is run: the model's openings are the EnergyAnalysisOpening elements the document holds.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisDetailModel : Element
    {
        private List<EnergyAnalysisOpening> _openings = new List<EnergyAnalysisOpening>();

        public static EnergyAnalysisDetailModel Create(Document document, EnergyAnalysisDetailModelOptions options) =>
            new EnergyAnalysisDetailModel { _openings = document.Elements.OfType<EnergyAnalysisOpening>().ToList() };

        public IList<EnergyAnalysisOpening> GetAnalyticalOpenings() => _openings.ToList();
    }
}
