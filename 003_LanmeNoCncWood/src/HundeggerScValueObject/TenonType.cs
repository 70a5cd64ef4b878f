/*
 * Carries one tenon, written as a Tenon element. Every property goes out as an attribute except
 * CornerRadius, which waits on its Specified flag.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A tenon at a part end.</summary>
    [System.SerializableAttribute()]
    public class TenonType {

        [XmlAttribute()]
        public PartEndEnumerationType Orientation { get; set; }

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        /// <summary>
        /// Square, Round or Radius by name.
        /// </summary>
        [XmlAttribute()]
        public CornerEnumerationType Shape { get; set; }

        /// <summary>
        /// Written only when CornerRadiusSpecified is true; with the flag false, the value set here
        /// is dropped from the XML.
        /// </summary>
        [XmlAttribute()]
        public double CornerRadius { get; set; }

        [XmlIgnore()]
        public bool CornerRadiusSpecified { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double CrossMeas { get; set; }

        [XmlAttribute()]
        public double Angle { get; set; }

        [XmlAttribute()]
        public double Bevel { get; set; }

        [XmlAttribute()]
        public double Rotation { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        [XmlAttribute()]
        public double Width { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public double BackCut { get; set; }
    }
}
