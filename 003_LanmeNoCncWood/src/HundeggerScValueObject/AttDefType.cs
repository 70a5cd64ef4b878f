namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A user attribute of a job: its slot, title and value.</summary>
    [System.SerializableAttribute()]
    public class AttDefType {

        [XmlAttribute()]
        public UserAttDefEnumerateType Name { get; set; }

        [XmlAttribute()]
        public string Title { get; set; }

        [XmlAttribute()]
        public string Hint { get; set; }
    }
}
