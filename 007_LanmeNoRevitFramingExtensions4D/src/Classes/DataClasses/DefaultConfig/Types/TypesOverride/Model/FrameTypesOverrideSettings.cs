/*
 * A configuration of member type overrides by level: while Active, the frames of hosts on the
 * levels a range names get other member types than their framing configuration gives them, for
 * the horizontal and the vertical members, by kind of member or for all of them (OverrideType).
 * Kept as an XML configuration (name, GUID, whether all its types and levels were found).
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Common.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public class FrameTypesOverrideSettings : IXmlConfigurationBase
    {
        public string ConfigurationName { get; set; } = string.Empty;

        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        [XmlIgnore]
        public bool IsValid { get; set; } = true;

        public bool Active { get; set; }

        public OverrideType OverrideType { get; set; } = OverrideType.ByMemberType;

        public FrameElementTypeOverridesGroup<PersistableElement> Horizontal { get; set; } = new FrameElementTypeOverridesGroup<PersistableElement>();

        public FrameElementTypeOverridesGroup<PersistableElement> Vertical { get; set; } = new FrameElementTypeOverridesGroup<PersistableElement>();

        /// <summary>The overrides of every kind of member, horizontal ones first.</summary>
        public IEnumerable<FrameElementTypeOverrides<PersistableElement>> GetAllOverridesByStudType() =>
            new[] { Horizontal, Vertical }
                .Where(x => x?.Overrides != null)
                .SelectMany(x => x.Overrides)
                .Where(x => x?.Overrides != null);

        /// <summary>The types of all overrides.</summary>
        public IEnumerable<SerializedTypeByDepth> GetAllTypes() =>
            GetAllOverridesByStudType().SelectMany(x => x.Overrides).Select(x => x?.Type).Where(x => x != null);

        /// <summary>The levels all overrides' ranges start and end at.</summary>
        public IEnumerable<PersistableElement> GetAllLevels() =>
            GetAllOverridesByStudType().SelectMany(x => x.Overrides)
                .Where(x => x?.Preconditions != null)
                .SelectMany(x => new[] { x.Preconditions.From, x.Preconditions.To })
                .Where(x => x != null);
    }
}
