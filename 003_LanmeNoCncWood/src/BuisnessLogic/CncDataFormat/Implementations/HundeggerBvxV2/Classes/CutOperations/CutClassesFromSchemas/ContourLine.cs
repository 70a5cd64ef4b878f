/*
 * Describes one straight contour segment as XML attributes. Contour.CreateOperation sets only X
 * and Y, the segment's end point recalculated against the cut's bounding planes, because each
 * segment starts where the previous one ended; Bevel, Tag, StretchOut, EdgeName and
 * CuttingCreationState keep their defaults there.
 */
using System;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable()]
    public class ContourLine: BvxBase
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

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


        public ContourLine()
        {
            Version = "2.1.1";
        }
    }
}
