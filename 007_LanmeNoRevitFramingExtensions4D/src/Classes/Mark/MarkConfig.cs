/*
 * The marks a frame's members get, by stud type: for each kind of member the parameters written to it (its
 * framing member name and mark, the framing and layer it belongs to), stored per configuration type in the
 * application data folder; a stud type with no stored entry gets one named after it. The layer written follows
 * FrameLinkInfoLayerType. Written from its callers.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public class MarkConfig
    {
        private FrameLayerType _frameLinkInfoLayerType = FrameLayerType.Frame;

        [System.Xml.Serialization.XmlIgnore]
        public ConfigurationType ConfigurationType { get; set; }

        public List<StudMarkParameters> StudsMarkParameters { get; set; } = new List<StudMarkParameters>();

        /// <summary>
        /// The layer the marked members belong to; setting it writes it to every entry.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FrameLayerType FrameLinkInfoLayerType
        {
            get => _frameLinkInfoLayerType;
            set
            {
                _frameLinkInfoLayerType = value;
                StudsMarkParameters.ForEach(x => x.FramingLayer = value.GetDescription());
            }
        }

        public StudMarkParameters GetMarkParameters(StudType studType) => StudsMarkParameters.Find(x => x.StudsType == studType);

        /// <summary>
        /// The marks of the configuration type as last stored (Persist), or one entry named after each stud type;
        /// a stud type the stored marks lack gets its entry too. The configuration name and document are not
        /// read: every configuration of a type marks alike.
        /// </summary>
        public static MarkConfig GetConfig(ConfigurationType configurationType, string configurationName = null, Document doc = null)
        {
            MarkConfig config = null;
            try
            {
                config = ApplicationData.DeserializeXml(typeof(MarkConfig), GetFileName(configurationType), true) as MarkConfig;
            }
            catch
            {
            }
            config ??= new MarkConfig();
            config.ConfigurationType = configurationType;
            foreach (StudType studType in Enum.GetValues(typeof(StudType)))
            {
                if (config.GetMarkParameters(studType) != null) continue;
                config.StudsMarkParameters.Add(new StudMarkParameters
                {
                    StudsType = studType,
                    FramingMember = studType.ToString(),
                    Framing = GLOBAL_STATE.GetToolFrameHostString(),
                    FramingLayer = config.FrameLinkInfoLayerType.GetDescription(),
                    ConfigurationType = configurationType
                });
            }
            return config;
        }

        /// <summary>
        /// Stores the marks of this configuration type in the application data folder.
        /// </summary>
        public bool Persist()
        {
            try
            {
                ApplicationData.SerializeXml(this, GetFileName(ConfigurationType));
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static string GetFileName(ConfigurationType configurationType) => $"MarkConfig_{configurationType}.xml";
    }
}
