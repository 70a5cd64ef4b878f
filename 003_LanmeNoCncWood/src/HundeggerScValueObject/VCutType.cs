/*
 * Carries one V cut, written as a VCut element with each property as an attribute.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A V cut.</summary>
    [System.SerializableAttribute()]
    public class VCutType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        /// <summary>
        /// Left or Right by name.
        /// </summary>
        [XmlAttribute()]
        public PartEndEnumerationType Orientation { get; set; }

        /// <summary>
        /// Angle, Bevel and CrossMeas each come as a numbered pair of independent attributes, all
        /// written even when 0.
        /// </summary>
        [XmlAttribute()]
        public double Angle1 { get; set; }

        [XmlAttribute()]
        public double Angle2 { get; set; }

        [XmlAttribute()]
        public double Bevel1 { get; set; }

        [XmlAttribute()]
        public double Bevel2 { get; set; }

        [XmlAttribute()]
        public double CrossMeas1 { get; set; }

        [XmlAttribute()]
        public double CrossMeas2 { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }
    }
}
