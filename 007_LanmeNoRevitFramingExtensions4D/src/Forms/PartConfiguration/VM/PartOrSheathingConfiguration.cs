/*
 * The configuration a layer's parts are split with: a sheathing configuration or a paneling (part)
 * configuration, whichever the layer's type calls for, the other slot left empty. It answers the
 * splitting code's questions (layout, end connections, opening offsets, marks, sheet sizes) from the
 * slot that is set, and is stored with the split parts.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartOrSheathingConfiguration
    {
        /// <summary>Added to the name of a configuration stored with split parts, so it is told from the one it was copied from.</summary>
        private const string InstanceNameSuffix = " (Instance)";

        public PartOrSheathingConfiguration()
        {
        }

        public PartOrSheathingConfiguration(SheathingConfigurationVM sheathingConfiguration, PartConfigurationVM panelingConfiguration, FrameLayerType layerType)
        {
            SheathingConfiguration = sheathingConfiguration;
            PanelingConfiguration = panelingConfiguration;
            LayerType = layerType;
        }

        public SheathingConfigurationVM SheathingConfiguration { get; set; }

        public PartConfigurationVM PanelingConfiguration { get; set; }

        public FrameLayerType LayerType { get; set; }

        [XmlIgnore]
        private IXmlConfiguration Configuration => SheathingConfiguration != null ? SheathingConfiguration : PanelingConfiguration;

        public bool HasConfig()
        {
            return Configuration != null;
        }

        public bool IsSheathingConfiguration()
        {
            return SheathingConfiguration != null;
        }

        public ConfigurationNameAndGuid GetConfigurationIdentity()
        {
            return Configuration == null ? null : new ConfigurationNameAndGuid(Configuration);
        }

        /// <summary>Names a configuration as the copy stored with split parts; its GUID stays that of the original.</summary>
        public void MakePartOrSheatingConfigInstanceNaming(IXmlConfiguration configuration)
        {
            if (configuration == null)
            {
                return;
            }

            configuration.IsPedefinedConfig = false;
            if (configuration.ConfigurationName == null || !configuration.ConfigurationName.EndsWith(InstanceNameSuffix))
            {
                configuration.ConfigurationName += InstanceNameSuffix;
            }
        }

        public SheathingLayout GetSheathingLayout(PartJoinInfo partJoinInfo)
        {
            if (SheathingConfiguration != null)
            {
                return SheatingSettingsByJoin.GetSheathingLayout(SheathingConfiguration, partJoinInfo);
            }

            return PanelingConfiguration?.SheatingLayoutSettings;
        }

        public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> GetSheathingOpeningOffsetAdditional(PartJoinInfo partJoinInfo)
        {
            if (SheathingConfiguration != null)
            {
                return SheatingSettingsByJoin.GetSheathingOpeningOffsetAdditional(SheathingConfiguration, partJoinInfo);
            }

            var openings = PanelingConfiguration?.OpeningsSettings;
            if (openings == null)
            {
                return null;
            }

            return new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
            {
                { SheathingOpeningType.Window, openings.Window },
                { SheathingOpeningType.Door, openings.Door },
                { SheathingOpeningType.Opening, openings.Opening }
            };
        }

        public PartConnectionSettings GetPartEndConnectionSettings(PartJoinInfo partJoinInfo, FramingJoins.JoinTypes.WallJoinType joinType, bool isStartJoin)
        {
            if (SheathingConfiguration != null)
            {
                return SheatingSettingsByJoin.GetPartEndConnectionSettings(SheathingConfiguration, partJoinInfo, joinType, isStartJoin);
            }

            return PanelingConfiguration == null
                ? null
                : SheatingSettingsByJoin.GetPartEndConnectionSettings(PanelingConfiguration, partJoinInfo, joinType, isStartJoin);
        }

        /// <summary>The mark parameters the split parts are given; null leaves the parts to the frame's own marks.</summary>
        public StudMarkParameters GetStudMarkParameters(PartJoinInfo partJoinInfo)
        {
            var marks = SheathingConfiguration != null
                ? SheatingSettingsByJoin.GetSheathingMarks(SheathingConfiguration, partJoinInfo)
                : PanelingConfiguration?.SheatingMarkSettings;
            return marks?.ToStudMarkParameters(LayerType);
        }

        public SheathingDimensions GetSheathingDimensions()
        {
            return SheathingConfiguration != null ? SheathingConfiguration.SheetingDimensions : PanelingConfiguration?.SheetingDimensions;
        }

        public bool IsDimensionsValid()
        {
            return GetSheathingDimensions()?.IsValid() == true;
        }

        public SheathingSplitSettings GetSplitSettings()
        {
            return SheathingConfiguration != null ? SheathingConfiguration.SplitSettings : PanelingConfiguration?.SplitSettings;
        }

        /// <summary>Resolves the division profile types of every layout in the open document.</summary>
        public void UpdateDivisionProfileType()
        {
            var doc = GLOBAL_SETTINGS.DocumentStatic;
            if (SheathingConfiguration != null)
            {
                var layouts = SheathingConfiguration.SheatingLayoutSettings;
                layouts.InnerSheathing.FirstLayer.UpdateTypeInfo(doc);
                layouts.InnerSheathing.SecondLayer.UpdateTypeInfo(doc);
                layouts.OuterSheathing.FirstLayer.UpdateTypeInfo(doc);
                layouts.OuterSheathing.SecondLayer.UpdateTypeInfo(doc);
            }

            PanelingConfiguration?.SheatingLayoutSettings?.UpdateTypeInfo(doc);
        }
    }
}
