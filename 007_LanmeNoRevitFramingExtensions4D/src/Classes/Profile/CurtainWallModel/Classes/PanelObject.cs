using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Serialization;
using System.Xml.Serialization;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// One panel of a curtain wall: its origin and its lower-left, lower-right, upper-left and upper-right
    /// corners, live and as serialisable copies, the element that generates it and, for a panel that is itself
    /// a curtain wall, that wall's record.
    /// </summary>
    public class PanelObject
    {
        [XmlIgnore]
        public Element PanelGeneratingElement { get; set; }
        public CurtainGridObject PanelGeneratingCurtainGridObject { get; set; }

        [XmlIgnore]
        public XYZ Origin { get; set; }
        [XmlIgnore]
        public XYZ LLP { get; set; }
        [XmlIgnore]
        public XYZ LRP { get; set; }
        [XmlIgnore]
        public XYZ ULP { get; set; }
        [XmlIgnore]
        public XYZ URP { get; set; }

        public PelreLiaCutPoint OriginXML { get; set; }
        public PelreLiaCutPoint LLPXML { get; set; }
        public PelreLiaCutPoint LRPXML { get; set; }
        public PelreLiaCutPoint ULPXML { get; set; }
        public PelreLiaCutPoint URPXML { get; set; }
    }
}
