/*
 * The BTL tenon that fits a mortise detail of the joined member: the tenon parser's cuts, plus the
 * holes of the drill details nested in the mortise detail that the tenon parser did not give.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    public class TenonByMortiseDetailCutParserBTL : ICutParser
    {
        private DocumentContainer _docH;

        /// <summary>
        /// The tenon parser gives the tenon and perhaps its own holes; its list becomes the result
        /// and is extended below.
        /// </summary>
        ICutParser _tenonCutParser;

        /// <summary>
        /// Used on each drill detail nested in the mortise detail; when null, no extra holes are
        /// added.
        /// </summary>
        ICutParser _drillByDetailParser;

        public TenonByMortiseDetailCutParserBTL(DocumentContainer docH, ICutParser tenonCutParser, ICutParser drillByDetailParser)
        {
            _docH = docH;
            _tenonCutParser = tenonCutParser;
            _drillByDetailParser = drillByDetailParser;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                // Only cuts typed RoundedTenonByTenonMortise whose cutting element is a mortise
                // detail are handled; any other cut gives an empty list.
                if (cut != null && cut.Type == CutType.RoundedTenonByTenonMortise && MortiseByMortiseDetailCutParser.IsMortiseElement(cut.CuttingElement as FamilyInstance))
                {
                    // The fallback keeps the result non-null so that holes can be added to it.
                    var result = _tenonCutParser.Calculate(beamM, cut) ?? new List<ICut>();

                    // Holes are added only when the tenon parser gave at least one cut, so holes
                    // never come back without a tenon.
                    if (!result.IsNullOrEmptyIList() && _drillByDetailParser != null)
                    {
                        foreach (var d in DrillCutByDetailParser.ExtractDrillDetailsCuts(cut.CuttingElement as FamilyInstance))
                        {
                            foreach (var drill in _drillByDetailParser.Calculate(beamM, d) ?? new List<ICut>())
                            {
                                // A hole that AreEqual matches to a cut already listed is skipped.
                                // For example, a tenon plus two matching holes, with three drill
                                // details, adds only the third hole.
                                if (!result.Any(x => x.AreEqual(drill)))
                                    result.Add(drill);
                            }
                        }
                    }

                    return result;
                }
            }
            catch { }

            // This is also reached when any step throws, because the catch swallows the exception.
            return new List<ICut>();
        }
    }
}
