/*
 * Holds the three mill lengths and the depth, angle and centerline of one milling operation as
 * public fields, each mapped by name to an XML element for XmlSerializer.
 */
using System.Xml.Serialization;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.RCS
{
    public class MillCommand
    {
        [XmlElement("fdtLeftMillLength")]
        public double fdtLeftMillLength;

        /// <summary>
        /// Because each field has an explicit XmlElement name, renaming a field leaves the element
        /// name in the written XML unchanged.
        /// </summary>
        [XmlElement("fdtMillLength")]
        public double fdtMillLength;
        [XmlElement("fdtRightMillLength")]
        public double fdtRightMillLength;
        //Milling depth
        [XmlElement("fdtMillDepth")]
        public double fdtMillDepth;
        //Milling angle
        [XmlElement("fdtMillAngle")]
        public double fdtMillAngle;
        //Milling centerline position
        [XmlElement("fdtMillCenterline")]
        public double fdtMillCenterline;
    }
}
