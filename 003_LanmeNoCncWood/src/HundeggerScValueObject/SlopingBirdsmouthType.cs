/*
 * Carries the sloping birdsmouth of a hip rafter, written as a SlopingBirdsmouth element. The left
 * and right angles and the left and right purlin widths are separate attributes, all written even
 * when 0.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>The sloping birdsmouth of a hip rafter.</summary>
    [System.SerializableAttribute()]
    public class SlopingBirdsmouthType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        /// <summary>
        /// Left or Right by name, from PartEndEnumerationType.
        /// </summary>
        [XmlAttribute()]
        public PartEndEnumerationType RidgeOrientation { get; set; }

        [XmlAttribute()]
        public double Bevel { get; set; }

        [XmlAttribute()]
        public double AngleLeft { get; set; }

        [XmlAttribute()]
        public double AngleRight { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double CrossMeas { get; set; }

        [XmlAttribute()]
        public double HipHeight { get; set; }

        [XmlAttribute()]
        public double BirdsmouthDepthPlumb { get; set; }

        [XmlAttribute()]
        public double PurlinWidthLeft { get; set; }

        [XmlAttribute()]
        public double PurlinWidthRight { get; set; }

        /// <summary>
        /// ReliefCutEnumerationType has only No, so every instance writes ReliefCut="No".
        /// </summary>
        [XmlAttribute()]
        public ReliefCutEnumerationType ReliefCut { get; set; }
    }
}
