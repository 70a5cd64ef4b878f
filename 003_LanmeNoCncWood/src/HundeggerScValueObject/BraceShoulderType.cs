/*
 * Carries one brace shoulder, written under the BraceShoulder element name with every property as
 * an attribute. None has a Specified flag, so zeros are written too.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A brace shoulder.</summary>
    [System.SerializableAttribute()]
    public class BraceShoulderType {

        /// <summary>
        /// Which end of the part, written as Left or Right.
        /// </summary>
        [XmlAttribute()]
        public PartEndEnumerationType Orientation { get; set; }

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double Angle { get; set; }

        [XmlAttribute()]
        public double Depth1 { get; set; }

        [XmlAttribute()]
        public double Depth2 { get; set; }

        [XmlAttribute()]
        public HHBooleanType SplinterFree { get; set; }
    }
}
