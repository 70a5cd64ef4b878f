/*
 * Plain data classes that XmlSerializer maps onto a nested job document. The root holds one Job, a
 * job holds levels, a level holds bundles and a bundle holds panels. Each panel may carry
 * sub-assemblies, boards and sheets, and boards and sheets each carry a material and point lists.
 * Two panel properties are excluded from XML, so they are empty after deserializing until other
 * code fills them.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.iN4HornetSaw.DTO
{
    /// <summary>
    /// With no XmlRoot attribute, XmlSerializer names the root element after this class, so the
    /// document's root element must carry exactly this name.
    /// </summary>
    public class LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE
    {
        public Job Job { get; set; }

    }
    public class Job
    {
        public string JobID { get; set; }

        /// <summary>
        /// XmlElement on a list makes each Level a direct child of Job with no wrapping collection
        /// element; Bundles and Panels follow the same pattern.
        /// </summary>
        [XmlElement("Level")]
        public List<Level> Levels { get; set; }

    }

    public class Level
    {
        public string LevelGuid { get; set; }
        public int LevelNo { get; set; }
        public string Description { get; set; }

        [XmlElement("Bundle")]
        public List<Bundle> Bundles { get; set; }
    }

    public class Bundle
    {
        public string BundleGuid { get; set; }
        public string Label { get; set; }

        [XmlElement("Panel")]
        public List<Panel> Panels { get; set; }
    }

    public class Panel
    {
        public string PanelGuid { get; set; }
        public string Label { get; set; }
        public int WallSequence { get; set; }
        public int BundleLayer { get; set; }
        public int LayerPosition { get; set; }
        public double Height { get; set; }
        public double Thickness { get; set; }
        public double StudSpacing { get; set; }
        public double WallLength { get; set; }
        public double Start { get; set; }
        public double Stop { get; set; }
        public string LoadBearing { get; set; }
        public string Category { get; set; }
        public string OnScreenInstruction { get; set; }
        public string BoardFeet { get; set; }
        /// <summary>
        /// IsNullable = true lets a null entry in this list be written as an element marked xsi:nil
        /// instead of being dropped; the same holds for Boards and Sheets below.
        /// </summary>
        [XmlElement("SubAssembly", IsNullable = true)]
        public List<SubAssembly> SubAssemblies { get; set; }

        [XmlElement("Board", IsNullable = true)]
        public List<Board> Boards { get; set; }

        [XmlElement("Sheet", IsNullable = true)]
        public List<Sheet> Sheets { get; set; }

        /// <summary>
        /// Not read from XML, so this stays null after deserializing until code sets it; ignoring
        /// it also keeps the Level-to-Panel link from becoming a cycle when serializing.
        /// </summary>
        [XmlIgnore]
        public Level Level {get; set;}

        /// <summary>
        /// Also ignored by XmlSerializer, so it is never read or written as XML and must be filled
        /// in separately.
        /// </summary>
        [XmlIgnore]
        public LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost ParsedFrame {get;set;}
    }

    public class SubAssembly
    {
        public string SubAssemblyGuid { get; set; }
        public int SubAssemblyID { get; set; }
        public string SubAssemblyName { get; set; }
        public int FamilyMember { get; set; }
        public string FamilyMemberName { get; set; }
        public int PartCount { get; set; }
        public double Start { get; set; }
        public double Stop { get; set; }

        [XmlElement("Board")]
        public List<Board> Boards { get; set; }
    }

    public class Board
    {
        public string BoardGuid { get; set; }
        public string Label { get; set; }
        public int FamilyMember { get; set; }
        public string FamilyMemberName { get; set; }
        public Material Material { get; set; }
        public int PartIndex { get; set; }
        /// <summary>
        /// With no attribute, these lists are written inside a BottomView or ElevationView wrapper,
        /// and each item element is named Point after its type.
        /// </summary>
        public List<Point> BottomView { get; set; }
        public List<Point> ElevationView { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public double StartBevel { get; set; }
        public double EndBevel { get; set; }
        public double BoardFeet { get; set; }
    }

    public class Material
    {
        private string _species;
        public int MaterialIDRef { get; set; }
        public string Description { get; set; }
        public string Grade { get; set; }

        [System.Xml.Serialization.XmlElement(IsNullable=true)]
        public string Species 
        { 
            get => _species;
            set => _species = value;
        }

        // Вернет false - значит свойство не будет сериализовано
        [XmlIgnore]
        public bool SpeciesSpecified 
        { 
            // An empty string counts the same as null here, so a Species of "" produces no element
            // at all rather than an empty one.
            get => !string.IsNullOrEmpty(_species);
        }
        public string Size { get; set; }

        public double ActualThickness { get; set; }
        public double ActualWidth { get; set; }
        public double ActualLength { get; set; }
    }

    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Sheet
    {
        public string Label { get; set; }
        public int FamilyMember { get; set; }
        public string FamilyMemberName { get; set; }
        public Material Material { get; set; }
        public int PartIndex { get; set; }

        /// <summary>
        /// Names each wrapped item Point; IsNullable = false means a null item is not written as an
        /// xsi:nil element.
        /// </summary>
        [XmlArrayItem("Point", IsNullable = false)]
        public List<Point> BottomView { get; set; }

        [XmlArrayItem("Point", IsNullable = false)]
        public List<Point> ElevationView { get; set; }
        public double BoardFeet { get; set; }
    }
}
