/*
 * Holds one contour start point as XML attributes of a ContourPoint element.
 * Contour.CreateOperation sets only X and Y, from the first profile curve's start point
 * recalculated against the cut's bounding planes, and leaves the other attributes at their
 * defaults.
 */
using System;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable()]
    public class ContourPoint :BvxBase
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Bevel { get; set; }

        [XmlAttribute()]
        public double StretchOut { get; set; }

        [XmlAttribute()]
        public string EdgeName { get; set; }

        [XmlAttribute()]
        public CuttingCreationState CuttingCreationState { get; set; }

        public ContourPoint()
        {
            Version = "2.1.1";
        }
    }
}
