/*
 * Carries one birdsmouth for OperationsType.Items, written as a BirdsMouth element whose
 * attributes bear the property names. Numbers go out in XmlConvert's invariant form.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>A birdsmouth of a rafter.</summary>
    [System.SerializableAttribute()]
    public class BirdsMouthType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        /// <summary>
        /// An HHBooleanType, so the attribute reads False or True, not the serializer's lowercase
        /// bool form.
        /// </summary>
        [XmlAttribute()]
        public HHBooleanType RafterSpikeDrilling { get; set; }

        [XmlAttribute()]
        public double RoofSlopeAngle { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public HHBooleanType SplinterFree { get; set; }
    }
}
