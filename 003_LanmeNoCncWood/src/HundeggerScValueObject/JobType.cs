namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>The job file of the Hundegger SC machine: its parts and the user attributes.</summary>
    [System.SerializableAttribute()]
    [XmlRoot("Job", IsNullable=false)]
    public class JobType {

        [XmlArrayItem("AttDef", IsNullable=false)]
        public AttDefType[] AttDefs { get; set; }

        [XmlArrayItem("Part", IsNullable=false)]
        public PartType[] Parts { get; set; }

        [XmlAttribute()]
        public string Operator { get; set; }
    }
}
