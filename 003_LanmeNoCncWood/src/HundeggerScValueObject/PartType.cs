/*
 * Carries one part of a job, written as a Part element inside JobType.Parts. Its scalar properties
 * become attributes and its operations a child element.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

    /// <summary>A part (one beam) of a job: its name, number, cross-section, sizes, quantity and operations. ParsedBeam is the beam it was made from, not written.</summary>
    [System.SerializableAttribute()]
    public class PartType {

        [XmlIgnore()]
        public IParsedBeamWithCuts ParsedBeam { get; set; }

        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public long PartId { get; set; }

        [XmlAttribute()]
        public string Grade { get; set; }

        [XmlAttribute()]
        public PartDimensionEnumerationType Dimension { get; set; }

        /// <summary>
        /// ChordHeight and WebWidth have no Specified flag, so they are written whatever Dimension
        /// is, Rectangular included, and as 0 when unset.
        /// </summary>
        [XmlAttribute()]
        public double ChordHeight { get; set; }

        [XmlAttribute()]
        public double WebWidth { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        [XmlAttribute()]
        public double Width { get; set; }

        [XmlAttribute()]
        public double Height { get; set; }

        [XmlAttribute()]
        public int ReqQuantity { get; set; }

        [XmlAttribute()]
        public string Unit { get; set; }

        /// <summary>
        /// A null value writes no Operations element; otherwise its Items become that element's
        /// children.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OperationsType Operations { get; set; }
    }
}
