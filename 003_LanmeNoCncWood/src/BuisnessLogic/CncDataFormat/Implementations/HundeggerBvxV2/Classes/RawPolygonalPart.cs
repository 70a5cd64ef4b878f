/*
 * Declares a raw polygonal part that extends the shared part base with a thickness, a number,
 * grade, material and unit data, grain-direction and surface data, a comment and five free user
 * attributes, all written as XML attributes. Its string members are omitted while null, while
 * Thickness and ForceGrainDirection are always written. Unlike PolygonalPart it carries Number,
 * names its remark Comment rather than Comments, and has no quantity or offset fields.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes
{
    public class RawPolygonalPart : PartBaseBvx
    {
        [System.Xml.Serialization.XmlAttribute()]
        public double Thickness { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Number { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Grade { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Material { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Unit { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public bool ForceGrainDirection { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string GrainDirection { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Profile { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Surface { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Comment { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string User_Attribut_1 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string User_Attribut_2 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string User_Attribut_3 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string User_Attribut_4 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string User_Attribut_5 { get; set; }
    }
}
