/*
 * Carries one lap. OperationsType writes it under the element name Lap rather than SeatCut, with
 * each property as an attribute.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A lap (seat cut) on a reference side.</summary>
    [System.SerializableAttribute()]
    public class SeatCutType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double CrossMeas1 { get; set; }

        [XmlAttribute()]
        public double CrossMeas2 { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        /// <summary>
        /// Left, Center or Right by name; Left, the first member, is the default.
        /// </summary>
        [XmlAttribute()]
        public LeftCenterRightEnumerationType LengthOrientation { get; set; }

        [XmlAttribute()]
        public double Angle { get; set; }

        [XmlAttribute()]
        public double Bevel { get; set; }

        [XmlAttribute()]
        public double Rotation { get; set; }

        /// <summary>
        /// False unless set, since False is the first member of HHBooleanType.
        /// </summary>
        [XmlAttribute()]
        public HHBooleanType SplinterFree { get; set; }
    }
}
