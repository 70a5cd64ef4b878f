/*
 * Holds the linked-elements switch and stores it as an XML file in application data. Load returns
 * a new instance with the switch off when deserialization gives back no object.
 */
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class LinkedElementsSettings
    {
        private static readonly string _fileName = "LinkedElementSettings.xml";

        public bool EnableLinkedElements;

        public LinkedElementsSettings()
        {
        }

        public void Persist()
        {
            ApplicationData.SerializeXml(this, _fileName);
        }

        public static LinkedElementsSettings Load()
        {
            var result = ApplicationData.DeserializeXml(typeof(LinkedElementsSettings), _fileName) as LinkedElementsSettings;
            return result ?? new LinkedElementsSettings();
        }
    }
}
