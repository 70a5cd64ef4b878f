namespace BTLxXml {
    // The beam or sheathing a part was made from, kept beside the schema's PartType for the exports that read their
    // geometry again; not written to the file
    public partial class PartType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts ParsedBeam { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.ParsedSheat ParsedSheat { get; set; }

        /// <summary>
        /// The parsed beam of the part, else its parsed sheathing (null for a processing plane).
        /// </summary>
        public LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement GetParsedElement() {
            return ParsedBeam?.ParsedBeam ?? (LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)ParsedSheat;
        }
    }
}
