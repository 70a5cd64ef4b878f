/*
 * A frame-detail configuration: the details put on plates and on studs, the holes on plates and the
 * additional details, under a name and GUID, saved as one XML file in the frame-detail
 * configurations folder, and whether the details are made again when the frame is updated.
 * Written from its callers.
 */
using System.IO;
using System.Xml.Serialization;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsConfiguration : IXmlConfigurationBase, IXmlConfigurationWithPersistance<FrameDetailsConfiguration>
    {
        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        /// <summary>Whether all the types the configuration names were found in the project; not saved.</summary>
        [XmlIgnore]
        public bool IsValid { get; set; } = true;

        /// <summary>Whether the configuration was taken from one framed wall to be modified there; not saved.</summary>
        [XmlIgnore]
        public bool IsModifyInstanceConfiguration { get; set; }

        public bool UpdateDetailsWithFrameUpdate { get; set; }

        public VerticalHolesInfo DetailsOnPlates { get; set; } = new VerticalHolesInfo();

        public VerticalHolesInfo DetailsOnStud { get; set; } = new VerticalHolesInfo();

        public VerticalHolesInfo HolesOnPlates { get; set; } = new VerticalHolesInfo();

        public AdditionalDetailsSettings AdditionalDetails { get; set; } = new AdditionalDetailsSettings();

        /// <summary>The folder of the frame-detail configurations of the library's unit system.</summary>
        public static string GetPath() =>
            Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Frame Details Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);

        /// <summary>Writes the configuration to name.xml in the folder, or to its own name's file when no name is given.</summary>
        public bool Persist(string name = "")
        {
            try
            {
                var path = GetPath();
                Directory.CreateDirectory(path);
                var fileName = (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml";
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, fileName));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
