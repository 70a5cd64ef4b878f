/*
 * Supplies a fixed default table that links machining process codes to a readable name and to the
 * analysed cut type each comes from. The one class serves both the cut-naming provider interface
 * and the generic list provider interface, so either one yields the same table.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using LanmeNo.CncWood.ExporterConfiguration.CutsNaming;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings
{
    public class CutTypeNamingsDefaultProviderBTL : ICutTypeNamingsProvider, IProvider<List<CutTypeNaming>>
    {
        /// <summary>
        /// Builds a new list of 28 entries on every call, so a caller that edits or sorts the
        /// result leaves later calls untouched.
        /// </summary>
        public List<CutTypeNaming> Provide()
        {
            // Entries stay in the order written and are not sorted by code, and neither names nor
            // analysed types are unique: 3-020 and 4-020 are both Birds Mouth, while 1/2-030 and
            // 3/4-030 share AnalysedBeamCut - OpenSeatCut, so a search by analysed type can match
            // more than one code.
            return new List<CutTypeNaming>()
            {
              new CutTypeNaming("1-010", "Cut", "AnalysedCut - Perpendicular"),
              new CutTypeNaming("2-010", "Cut", "AnalysedCut - SimpleAngled"),
              new CutTypeNaming("0/3/4-010", "Longitudinal Cut", "AnalysedCut - Hip"),
              new CutTypeNaming("1/2-011", "Double Cut", "AnalysedDoubleCut - Head"),
              new CutTypeNaming("0-012", "Ridge or Valley Cut", "AnalysedCut - Ridge or Valley Cut"),
              new CutTypeNaming("3/4-016", "Slot", "AnalysedCut - Slot"),
              new CutTypeNaming("3/4-017", "Front Slot", "AnalysedCut - Front Slot"),
              new CutTypeNaming("3-020", "Birds Mouth", "AnalysedDoubleCut - Side"),
              new CutTypeNaming("4-020", "Birds Mouth", "AnalysedBeamCut - Birdsmouth"),
              new CutTypeNaming("3/4-025", "Hip or Valley Rafter Notch", "AnalysedCut - Hip or Valley Rafter Notch"),
              new CutTypeNaming("1/2-030", "Ridge Lap", "AnalysedBeamCut - OpenSeatCut"),
              new CutTypeNaming("3/4-030", "Lap Joint", "AnalysedBeamCut - OpenSeatCut"),
              new CutTypeNaming("3/4-034", "Seathing Cut", "AnalysedBeamCut - Seathing Cut"),
              new CutTypeNaming("3/4-037", "Block House Half Lap", "Block House Half Lap"),
              new CutTypeNaming("4-039", "Pocket", "Pocket"),
              new CutTypeNaming("3/4-040", "Drilling", "AnalysedDrill - Perpendicular"),
              new CutTypeNaming("1/2-050", "Tenon", "AnalysedCut - Tenon"),
              new CutTypeNaming("3/4-050", "Mortise", "AnalysedCut - Mortise"),
              new CutTypeNaming("1/2-055", "Dovetail Tenon", "AnalysedCut - Dovetail Tenon"),
              new CutTypeNaming("3/4-055", "Dovetail Mortise", "AnalysedCut - Dovetail Mortise"),
              new CutTypeNaming("3/4-056", "Dovetail Mortise Front", "AnalysedCut - Dovetail Mortise Front"),
              new CutTypeNaming("3/4-060", "Marking / Labeling", "AnalysedCut - Marking"),
              new CutTypeNaming("4-061", "Text", "AnalysedCut - Text"),
              new CutTypeNaming("3/4-100", " Profile Front", " Profile Front"),
              new CutTypeNaming("4-104", "Round Arch", "Round Arch"),
              new CutTypeNaming("0/3/4-250", "Free Contour", "AnalysedCut - Free Contour"),
              new CutTypeNaming("1/2-070", "Simple Scarf", "AnalysedCut - Simple Scarf"),
              new CutTypeNaming("0-250", "Nailing", "AnalysedCut - Nailing"),
            };
        }
    }
}
