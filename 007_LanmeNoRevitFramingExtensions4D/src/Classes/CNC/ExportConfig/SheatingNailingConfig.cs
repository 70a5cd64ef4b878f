/*
 * The CNC nailing of the sheathing layers on one side of the core (an advanced configuration holds
 * one for the interior and one for the exterior): where the nailing lines come from, how the
 * sheets are nailed and the nails laid out, the per-layer nailing values, and which parts are left
 * out and which elements the lines follow when a layer is nailed by nailers. The filters are built
 * by the export from the rules and are not saved.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheatingNailingConfig
    {
        public NailingLinesSource Source { get; set; }

        public SheatNailingType SheatNailing { get; set; }

        public SheatNailingLayoutType SheatNailsLayout { get; set; }

        public RoundingType NailsSpacingRoundingType { get; set; }

        /// <summary>Whether the export draws the nailing lines it found into the model.</summary>
        public bool DrawNailingLines { get; set; }

        /// <summary>The nailing values, each with one value per sheathing layer counted from the core.</summary>
        public List<CncNailingConfigItem> ConfigItems { get; set; } = new List<CncNailingConfigItem>();

        /// <summary>The parts left out of the nailing.</summary>
        public FilteringRules PartsFilterRules { get; set; }

        /// <summary>The nailers followed by the layers nailed by nailers, one for each sheathing layer counted from the core.</summary>
        public List<FilteringRules> NailersFilterRules { get; set; } = new List<FilteringRules>();

        /// <summary>PartsFilterRules as the export builds them into a filter.</summary>
        [XmlIgnore]
        public IFilter<Element> NailingPartsFiltering { get; set; }

        /// <summary>The filters NailersFilterRules are built of; set by the export.</summary>
        [XmlIgnore]
        public List<IFilterBy<Element, Parameter, object>> AvailableNailersFilters { get; set; }

        /// <summary>A configuration holding an item for every nailing value.</summary>
        public static SheatingNailingConfig InitNew() =>
            new SheatingNailingConfig { ConfigItems = CncNailingConfiguration.InitNew().ConfigItems };

        public CncNailingConfiguration GetAsCncNailingConfig() => new CncNailingConfiguration { ConfigItems = ConfigItems };

        public double GetLayerValue(NailingLineOffsetType offsetType, int layerNumber) =>
            GetAsCncNailingConfig().GetLayerValue(offsetType, layerNumber);

        /// <summary>
        /// The nailers filter of the layer (numbered from the core, the last rules standing for the
        /// layers past them); an empty filter when the layer has no rules or no filters were set.
        /// </summary>
        public IFilter<Element> GetNailersFilterForLayer(int layerNumber)
        {
            if (NailersFilterRules == null || NailersFilterRules.Count == 0 || AvailableNailersFilters == null)
                return new EmptyFilter<Element>();
            var rules = NailersFilterRules[System.Math.Min(System.Math.Max(layerNumber, 1), NailersFilterRules.Count) - 1];
            return rules == null
                ? new EmptyFilter<Element>()
                : FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(rules, new List<IFilterBy<Element, Parameter, object>>(AvailableNailersFilters));
        }
    }
}
