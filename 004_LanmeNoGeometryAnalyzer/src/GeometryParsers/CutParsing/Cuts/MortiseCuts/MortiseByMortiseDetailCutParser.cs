/*
 * A mortise detail (CNC command "mortise") hosted on or nested in a member, as the mortise it cuts:
 * measured as MortiseByTenonDetailCutParser measures the mortise of a tenon detail (the two
 * details carry the same CNC parameters). Drill details nested in it give the peg holes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    /// <summary>
    /// Pairs the mortise measured from a "mortise" detail with the drill cuts of drill details
    /// nested in it.
    /// </summary>
    public class MortiseByMortiseDetailCutParser : ICutParser
    {
        /// <summary>
        /// Handles each nested drill detail. When it is null, no peg holes are produced.
        /// </summary>
        ICutParser _drillByDetailParser;

        public MortiseByMortiseDetailCutParser(ICutParser drillByDetailParser)
        {
            _drillByDetailParser = drillByDetailParser;
        }

        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                // Mortise details are expected under the RoundedTenonMortise cut type. Any other
                // type, or another command name, gives an empty list.
                if (cut != null && cut.Type == CutType.RoundedTenonMortise && IsMortiseElement(cut.CuttingElement as FamilyInstance))
                {
                    var result = new List<ICut>();

                    // The factory is given no CutInfo, so the cut is attached afterwards through
                    // CutData.
                    var mortise = MortiseByTenonDetailCutParser.CreateMortiseCutFromElement(beam, cut.CuttingElement as FamilyInstance);
                    if (mortise != null)
                    {
                        mortise.CutData = cut;
                        result.Add(mortise);
                    }

                    if (_drillByDetailParser != null)
                    {
                        // The drills are read from the detail even when the mortise itself could
                        // not be built. The result can then hold only drill cuts.
                        var drillsByDetail = DrillCutByDetailParser.ExtractDrillDetailsCuts(cut.CuttingElement as FamilyInstance);
                        if (!drillsByDetail.IsNullOrEmptyIList())
                        {
                            foreach (var d in drillsByDetail)
                            {
                                // A null answer from the drill parser counts as no cuts.
                                result.AddRange(_drillByDetailParser.Calculate(beam, d) ?? new List<ICut>());
                            }
                        }
                    }

                    return result;
                }
            }
            catch { }

            return new List<ICut>();
        }

        public static bool IsMortiseElement(FamilyInstance e)
        {
            try
            {
                if (e != null)
                {
                    // The match ignores case. A null command name throws and gives false.
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "mortise";
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
