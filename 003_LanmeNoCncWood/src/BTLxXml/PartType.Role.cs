namespace BTLxXml {
    // The part's role in the frame (stud, nailing plane, trimming plane ...), kept beside the schema's PartType for the
    // exports that pick parts by it; not written to the file
    public partial class PartType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.CncWood.ComponentType MemberRole { get; set; }
    }
}
