/*
 * Which frame-detail configuration a frame's details were made with (its name and GUID), and whether they are
 * made again when the frame is updated; stored with the frame. Written from its callers.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsIdentity
    {
        public FrameDetailsIdentity()
        {
        }

        public FrameDetailsIdentity(FrameDetailsConfiguration configuration)
        {
            ConfigurationName = configuration?.ConfigurationName ?? "";
            GUID = configuration?.GUID ?? "";
            UpdateDetailsWithFrameUpdate = configuration?.UpdateDetailsWithFrameUpdate ?? false;
        }

        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = "";

        public bool UpdateDetailsWithFrameUpdate { get; set; }
    }
}
