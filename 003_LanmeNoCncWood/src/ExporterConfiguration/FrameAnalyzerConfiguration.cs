/*
 * The configuration a frame is analyzed and exported with: the export configuration chosen for
 * it, the marking configuration loaded beside that, the element filters built from their rules,
 * and the configurations chosen for single parts of the frame, which override the frame's own.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class FrameAnalyzerConfiguration
    {
        public ExportConfiguration ExportConfig { get; set; }

        public MarkingConfigVM MarkingConfig { get; set; }

        public IFilter<Element> FrameElementsFiltering { get; set; }

        public IFilter<Element> FrameCltPanelsFiltering { get; set; }

        public IFilter<Element> FramePartFiltering { get; set; }

        public IFilter<Element> FrameDetailsFiltering { get; set; }

        /// <summary>The sidings marked on nailers.</summary>
        public IFilter<Element> SidingMarkingOnNailerSidingsFilter { get; set; }

        /// <summary>The nailers sidings are marked on.</summary>
        public IFilter<Element> SidingMarkingOnNailerNailersFilter { get; set; }

        /// <summary>One filter of nailers for each siding nailing setting, in the settings' order.</summary>
        public List<IFilter<Element>> NailingElementsFiltering { get; set; }

        /// <summary>One filter of sidings for each siding nailing setting, in the settings' order.</summary>
        public List<IFilter<Element>> SidingElementsFiltering { get; set; }

        /// <summary>The configurations chosen for single parts, by the part's unique id.</summary>
        public Dictionary<string, FrameAnalyzerConfiguration> SeparatePartsConfig { get; set; } = new Dictionary<string, FrameAnalyzerConfiguration>();

        /// <summary>The configuration chosen for the part, or this one when none was chosen for it.</summary>
        public FrameAnalyzerConfiguration GetConfigForPart(Element part)
        {
            if (part != null && SeparatePartsConfig != null && SeparatePartsConfig.TryGetValue(part.UniqueId, out var config) && config != null)
                return config;
            return this;
        }
    }
}
