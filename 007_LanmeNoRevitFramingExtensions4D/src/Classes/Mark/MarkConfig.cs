/*
 * The marks a frame's members get, by stud type: for each kind of member the parameters written to it (its
 * framing member name and mark, the framing and layer it belongs to). A configuration type gets one entry for
 * every stud type, named after it; the layer written follows FrameLinkInfoLayerType. Written from its callers.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public class MarkConfig
    {
        private FrameLayerType _frameLinkInfoLayerType = FrameLayerType.Frame;

        public ConfigurationType ConfigurationType { get; set; }

        public List<StudMarkParameters> StudsMarkParameters { get; set; } = new List<StudMarkParameters>();

        /// <summary>
        /// The layer the marked members belong to; setting it writes it to every entry.
        /// </summary>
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
        /// The marks of the configuration type (the configuration name and document are not read: every
        /// configuration of a type marks alike).
        /// </summary>
        public static MarkConfig GetConfig(ConfigurationType configurationType, string configurationName = null, Document doc = null)
        {
            var config = new MarkConfig { ConfigurationType = configurationType };
            foreach (StudType studType in Enum.GetValues(typeof(StudType)))
            {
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
    }
}
