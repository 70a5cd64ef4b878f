/*
 * Carries the values of one arch cut. When it sits in OperationsType.Items, XmlSerializer writes
 * it as an ArchCut element, with each property as an attribute of the same name.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>An arch cut along a reference side.</summary>
    [System.SerializableAttribute()]
    public class ArchCutType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public LeftCenterRightEnumerationType LengthOrientation { get; set; }
    }
}
