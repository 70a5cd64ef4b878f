/*
 * Carries one layout line, written as a LayoutLine element with each property as an attribute.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A layout line showing which side a member sits flush with.</summary>
    [System.SerializableAttribute()]
    public class LayoutLineType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double DoubleMarkingDist { get; set; }

        /// <summary>
        /// Qmin or Qmax by name; LayoutType below goes out as X or Arrow.
        /// </summary>
        [XmlAttribute()]
        public ReferenceEdgeEnumerationType ReferenceEdge { get; set; }

        [XmlAttribute()]
        public LayoutTypeEnumeration LayoutType { get; set; }
    }
}
