/*
 * Carries one text output, which OperationsType writes under the TextOutput element name, not
 * HHText. CrossMeas and TextPlacement each depend on a Specified flag.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;
    using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

    /// <summary>A text output (label) on a reference side.</summary>
    [System.SerializableAttribute()]
    public class HHTextType {

        [XmlAttribute()]
        public int ReferenceSide { get; set; }

        [XmlAttribute()]
        public double LengthMeas { get; set; }

        /// <summary>
        /// Left out of the XML unless CrossMeasSpecified is true; the serializer pairs the two by
        /// the Specified suffix.
        /// </summary>
        [XmlAttribute()]
        public double CrossMeas { get; set; }

        [XmlIgnore()]
        public bool CrossMeasSpecified { get; set; }

        [XmlAttribute()]
        public string Text { get; set; }

        [XmlAttribute()]
        public LeftCenterRightEnumerationType TextAlignment { get; set; }

        [XmlAttribute()]
        public TextDirectionEnumerationType TextDirection { get; set; }

        [XmlAttribute()]
        public FontSizeEnumerationType FontSize { get; set; }

        /// <summary>
        /// Written by member name (Top, Center or Bottom), and only when TextPlacementSpecified is
        /// true.
        /// </summary>
        [XmlAttribute()]
        public TextPlacementEnumerationType TextPlacement { get; set; }

        [XmlIgnore()]
        public bool TextPlacementSpecified { get; set; }
    }
}
