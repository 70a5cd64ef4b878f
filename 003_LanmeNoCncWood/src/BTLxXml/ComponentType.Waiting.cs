namespace BTLxXml {
    // The frame and layer a component was parsed from, kept apart from the schema's ComponentType in BTLxXml.cs:
    // they name IParsedHost and IParsedLayer (src/Service/Frame/LayeredFrame/Parsed)
    public partial class ComponentType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost? ParsedHost { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedLayer? ParsedLayer { get; set; }
    }
}
