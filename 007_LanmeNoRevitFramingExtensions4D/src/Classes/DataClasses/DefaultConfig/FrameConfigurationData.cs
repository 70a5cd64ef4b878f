/*
 * Holds one named frame configuration: its identifier, name, configuration type, bearing type and
 * wall opening type, set either one by one or through the full constructor. Two properties are
 * marked XmlIgnore, so they are never written to or read from XML and come back at their defaults
 * after a load.
 */
using LanmeNo.Repository.Configuration;

using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class FrameConfigurationData
    {
        public ConfigurationType CT { get; set; }
        public string ConfigurationGUID { get; set; } = "";
        public string ConfigurationName { get; set; } = "";
        public BearingType BearingTypeOf { get; set; }

        public WallOpeningType OpeningType { get; set; }

        /// <summary>
        /// Not serialized, so this value must be set again in code after every load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ConfigurationNameAndGuid CommonOpeningConfig { get; set; }

        /// <summary>
        /// Also not serialized, so a deserialized instance always reads Invalid here until code
        /// sets it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public OpeningOpeningJoinType OpeningToOpeningJoinType { get; set; } = OpeningOpeningJoinType.Invalid;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to build instances while reading.
        /// </summary>
        public FrameConfigurationData()
        {

        }
        /// <summary>
        /// Only the opening type and the join type are optional. A call that leaves them out gets
        /// Window and Invalid.
        /// </summary>
        public FrameConfigurationData(string configurationGUID, string confName, ConfigurationType confType,
            BearingType bearingType, WallOpeningType openingsType = WallOpeningType.Window, OpeningOpeningJoinType openingToOpeningJoinType = OpeningOpeningJoinType.Invalid)
        {
            ConfigurationGUID = configurationGUID;
            ConfigurationName = confName;

            CT = confType;
            BearingTypeOf = bearingType;
            OpeningType = openingsType;
            OpeningToOpeningJoinType = openingToOpeningJoinType;
        }
    }
}
