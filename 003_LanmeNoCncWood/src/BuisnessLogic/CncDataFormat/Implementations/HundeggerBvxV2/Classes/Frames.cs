/*
 * Holds the geometric reference data of a part: the size of its bounding box and the list of
 * coordinate frames, which are identified by FrameId. A list entry is either a plain StandardFrame
 * or a Frame that is placed relative to a parent frame by a translation and three rotations.
 * XmlSerializer picks the class from the element name when reading and the element name from the
 * class when writing.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes
{
    public class FrameBox
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Version { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double DimensionX { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double DimensionY { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public double DimensionZ { get; set; }
    }


    public class FramesBvx
    {

        /// <summary>
        /// The element name fixes the class in both directions, and the list keeps both kinds mixed
        /// in file order. An object of any other class makes serialization throw.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("StandardFrame", typeof(StandardFrameBvx))]
        [System.Xml.Serialization.XmlElementAttribute("Frame", typeof(FrameBvx))]
        public System.Collections.Generic.List<object>? Items { get; set; }
    }

    public class StandardFrameBvx
    {

        [System.Xml.Serialization.XmlAttribute()]
        public int FrameId { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Attributes { get; set; }
    }

    public class FrameBvx
    {

        [System.Xml.Serialization.XmlAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int FrameId { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int ParentFrameId { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double TranslationX { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double TranslationY { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double TranslationZ { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double RotationX { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double RotationY { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double RotationZ { get; set; }
    }
}
