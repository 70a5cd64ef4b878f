/*
 * The parts of a frame's analyzer configuration that come with its export configuration: the
 * advanced configuration linked to it, the siding nailing layouts taken from that, and the
 * rounding and units the writers read from the export configuration's sections, and the
 * configuration a sheathing layer is exported with. Made with
 * loadDefaults, it starts from the chosen (default) export configuration of the configurations
 * folder and the marking and advanced configurations that belong to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class FrameAnalyzerConfiguration
    {
        public FrameAnalyzerConfiguration(DocumentContainer docH, bool loadDefaults)
        {
            if (!loadDefaults)
                return;
            var repository = new ExportConfigRepository(ExportConfigRepository.GetPath());
            ExportConfig = repository.GetDefaultConfig()?.Item ?? new ExportConfiguration();
            ExportConfig.DocH = docH;
            MarkingConfig = MarkingConfigRepository.GetDefaultConfigStatic(ExportConfig.GetDirectoryByConfigName());
            AdvancedConfig = AdvancedConfigRepository.GetDefaultConfigStatic(Path.Combine(ExportConfigRepository.GetPath(), "CNC Configurations"), ExportConfig.LinkedAdvancedConfig?.SelectedConfigurationName);
        }

        public AdvancedConfigVM AdvancedConfig { get; set; }

        /// <summary>The advanced configuration's siding nailing settings, each with its layout.</summary>
        public List<SidingNailingConfig> SidingNailingLayoutSettings { get; set; }

        /// <summary>The configuration chosen for the layer's sheathing parts (by its first sheet), or this one when none was chosen for them.</summary>
        public FrameAnalyzerConfiguration GetConfigForLayer(IParsedPanelingLayer layer) =>
            GetConfigForPart(layer?.Sheets?.FirstOrDefault()?.E);

        /// <summary>Falls back to 2 when the export configuration or its assembly station settings are missing.</summary>
        public int GetRoundingPrecision() => ExportConfig?.AssemblyStationConfig?.RoundingPrecision ?? 2;

        /// <summary>The units the machine processes in, millimeters when not set.</summary>
        public ExportUnits GetExportUnits() => ExportConfig?.FrameElementsConfig?.MachineProcessingUnits ?? ExportUnits.Millimeters;
    }
}
