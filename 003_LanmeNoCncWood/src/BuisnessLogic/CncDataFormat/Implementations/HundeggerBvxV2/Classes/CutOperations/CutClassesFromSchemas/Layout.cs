/*
 * Describes a text or layout marking on a member purely as serialized data. Nothing here computes
 * values: callers set the properties, and XmlSerializer writes each one as an attribute of a
 * Layout element.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Layout : OperationBaseBvx
    {
        [XmlAttribute]
        public double X { get; set; }

        [XmlAttribute]
        public double Y { get; set; }

        [XmlAttribute]
        public double DoubleMarkingDistance { get; set; }

        [XmlAttribute]
        public AlignmentType AlignDimensionX { get; set; }

        [XmlAttribute]
        public double Height { get; set; }

        [XmlAttribute]
        public AlignmentTypeY AlignDimensionY { get; set; }

        [XmlAttribute]
        public double RotationZ { get; set; }

        [XmlAttribute]
        public string UpsideDown { get; set; }

        [XmlAttribute]
        public LayoutLayoutType LayoutType { get; set; }

        [XmlAttribute]
        public string Text { get; set; }

        /// <summary>
        /// Falls back to Arial when a caller names no font.
        /// </summary>
        [XmlAttribute]
        public string FontFamily { get; set; } = "Arial";

        [XmlAttribute]
        public FontStyleBvxEnum FontStyle { get; set; }

        [XmlAttribute]
        public string PrintWithFrame { get; set; }

        [XmlAttribute]
        public string FrameLocked { get; set; }

        [XmlAttribute]
        public string PositionXLocked { get; set; }

        [XmlAttribute]
        public string PositionYLocked { get; set; }

        [XmlAttribute]
        public string DoNotSubtractFromPart { get; set; }

        [XmlAttribute]
        public string AutomaticOffcut { get; set; }

        /// <summary>
        /// XmlAnyAttribute collects any attribute that matches no property when reading and writes
        /// it back on output, so unknown attributes survive a read-write round trip.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr { get; set; }
    }
}
