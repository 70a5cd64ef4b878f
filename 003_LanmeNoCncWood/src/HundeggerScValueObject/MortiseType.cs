/*
 * Carries one mortise, written as a Mortise element. Every property except CrossMeas always goes
 * out as an attribute.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A mortise.</summary>
    [System.SerializableAttribute()]
    public class MortiseType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        /// <summary>
        /// Square, Round or Radius by name; CornerRadius is written whatever the shape is.
        /// </summary>
        [XmlAttribute()]
        public CornerEnumerationType Shape { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double CornerRadius { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        [XmlAttribute()]
        public double Width { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        /// <summary>
        /// Written only when CrossMeasSpecified is true; XmlSerializer links the two by the
        /// Specified suffix.
        /// </summary>
        [XmlAttribute()]
        public double CrossMeas { get; set; }

        [XmlIgnore()]
        public bool CrossMeasSpecified { get; set; }

        [XmlAttribute()]
        public double Angle { get; set; }

        [XmlAttribute()]
        public LeftCenterRightEnumerationType LengthLocation { get; set; }
    }
}
