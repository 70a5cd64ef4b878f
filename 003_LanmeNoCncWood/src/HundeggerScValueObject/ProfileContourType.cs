/*
 * Carries one profile contour, written as a ProfileContour element with each property as an
 * attribute. None is optional, so unset depths and offsets go out as 0.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>An arched profile contour at a part end.</summary>
    [System.SerializableAttribute()]
    public class ProfileContourType {

        [XmlAttribute()]
        public PartEndEnumerationType Orientation { get; set; }

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double ContourLength { get; set; }

        [XmlAttribute()]
        public double Angle { get; set; }

        [XmlAttribute()]
        public double StartDepth { get; set; }

        [XmlAttribute()]
        public double StartOffset { get; set; }

        [XmlAttribute()]
        public double CenterOffset { get; set; }

        [XmlAttribute()]
        public double OffsetDepth { get; set; }

        [XmlAttribute()]
        public double EndDepth { get; set; }

        [XmlAttribute()]
        public double EndOffset { get; set; }

        /// <summary>
        /// No or Yes by name; No is the default, being the first member.
        /// </summary>
        [XmlAttribute()]
        public FirstArcEnumerationType FirstArc { get; set; }

        /// <summary>
        /// A plain integer; 0 is written like any other count.
        /// </summary>
        [XmlAttribute()]
        public int ArcQuantity { get; set; }
    }
}
