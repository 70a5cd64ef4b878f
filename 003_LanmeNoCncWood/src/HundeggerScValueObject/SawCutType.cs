/*
 * Carries one saw cut, written as a SawCut element. Orientation goes out as Left or Right, and
 * Angle, Bevel and LengthMeas as invariant-culture numbers.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A saw cut at a part end.</summary>
    [System.SerializableAttribute()]
    public class SawCutType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public PartEndEnumerationType Orientation { get; set; }

        [XmlAttribute()]
        public double Angle { get; set; }

        [XmlAttribute()]
        public double Bevel { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }
    }
}
