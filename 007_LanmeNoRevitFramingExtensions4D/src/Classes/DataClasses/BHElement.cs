/*
 * Holds two doubles, B and H, which XML serialization skips, so they exist only in memory.
 */
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class BHElement
    {
        [XmlIgnore]
        public double B { get; set; }
        [XmlIgnore]
        public double H { get; set; }
    }
}
