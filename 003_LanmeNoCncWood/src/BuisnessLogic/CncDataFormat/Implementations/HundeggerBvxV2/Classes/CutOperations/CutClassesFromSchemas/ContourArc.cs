/*
 * Describes one arc segment of a contour as XML attributes. Contour.CreateOperation sets X and Y
 * to the arc's end point, recalculated against the cut's bounding planes, and sets Radius in
 * millimetres; the previous segment's end gives the start.
 */
using System;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable()]
    public class ContourArc : BvxBase
    {
        [XmlAttribute()]
        public double Radius { get; set; }

        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        /// <summary>
        /// Contour.CreateOperation never sets LargeArc or Direction, so the arcs it builds carry
        /// false and the enum's default value.
        /// </summary>
        [XmlAttribute()]
        public bool LargeArc { get; set; }

        [XmlAttribute()]
        public ContourArcDirection Direction { get; set; }

        [XmlAttribute()]
        public double Bevel { get; set; }

        [XmlAttribute()]
        public string Tag { get; set; }

        [XmlAttribute()]
        public double StretchOut { get; set; }

        [XmlAttribute()]
        public string EdgeName { get; set; }

        [XmlAttribute()]
        public CuttingCreationState CuttingCreationState { get; set; }


        public ContourArc()
        {
            Version = "2.1.1";
        }
    }
}
