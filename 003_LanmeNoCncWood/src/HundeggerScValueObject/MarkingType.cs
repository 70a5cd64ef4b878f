/*
 * Carries one position marking, written as a Marking element with its properties as attributes.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A position marking (double line) on a reference side.</summary>
    [System.SerializableAttribute()]
    public class MarkingType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        /// <summary>
        /// Written only when DoubleMarkingDistSpecified is true, so a distance set here is dropped
        /// if the flag stays false.
        /// </summary>
        [XmlAttribute()]
        public double DoubleMarkingDist { get; set; }

        [XmlIgnore()]
        public bool DoubleMarkingDistSpecified { get; set; }

        [XmlIgnore()]
        public bool CrossMeasSpecified { get; set; }
    }
}
