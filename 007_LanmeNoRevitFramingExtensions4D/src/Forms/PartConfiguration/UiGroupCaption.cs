using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration
{
    /// <summary>
    /// A group of settings in a configuration tab whose pictures the tab shows while the mouse is over the group: the primary
    /// and the secondary image name (blank for the tab's default). Display only, not saved with the settings.
    /// </summary>
    public class UiGroupCaption
    {
        [XmlIgnore]
        public string DisplayImage { get; set; }

        [XmlIgnore]
        public string DisplayImageSecondary { get; set; }
    }
}
