/*
 * Defines the root of one exchange file: a Job carries job-wide attributes and a Parts collection,
 * and each part, polygonal or rectangular, carries its bounding box, frames, outline, inlines,
 * operations and CAD positions. XmlSerializer writes every property marked XmlAttribute as an
 * attribute and every other public property as a child element. It skips the XmlIgnore members,
 * which link the data back to the parsed Revit geometry. String attributes left null are omitted,
 * while numeric, bool and enum attributes are always written, even at zero or false.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes
{
    public class Job
    {
        /// <summary>
        /// Runtime link to the parsed host; it is never written, so a job read back from XML has it
        /// null.
        /// </summary>
        [XmlIgnore]
        public IParsedHost ParsedFrame { get; set; }

        /// <summary>
        /// Held only at runtime and excluded from the XML, so it is empty after a read.
        /// </summary>
        [XmlIgnore]
        public List<Job> CombinedJobs { get; set; }

        /// <summary>
        /// The triple braces give a literal opening brace, the GUID and a closing brace, so keys
        /// look like {GUID}. A new GUID is drawn for every Job, including the one the serializer
        /// creates before it assigns the key read from the file.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";

        [System.Xml.Serialization.XmlAttribute]
        public string BvxVersion { get; set; } = "2.1";

        [System.Xml.Serialization.XmlAttribute]
        public string Operator { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string DeliveryDate { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string JobInfo { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool Complete { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int Positions { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int FinishedQuantity { get; set; }

        /// <summary>
        /// Defaults to one, while the part-level ReqQuantity defaults to zero.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public int ReqQuantity { get; set; } = 1;

        [System.Xml.Serialization.XmlAttribute]
        public int MachineNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string CADVersion { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string CADVendor { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string ProgVersion { get; set; }
        /// <summary>
        /// With no XmlAttribute this becomes a child Parts element. It starts as an empty
        /// collection, so a new Job always writes that element, with no part children while Items
        /// is null.
        /// </summary>
        public Parts Parts { get; set; } = new Parts();

        /// <summary>
        /// Written only when NestingsSpecified is true; a null value then appears as an element
        /// marked xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public object Nestings { get; set; }

        /// <summary>
        /// Starts false, so Nestings is left out of the file unless a caller sets this.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NestingsSpecified { get; set; }

        /// <summary>
        /// Handled like Nestings: written only when CompositesSpecified is true, and as xsi:nil
        /// when null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public object Composites { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CompositesSpecified { get; set; }
    }

    /// <summary>
    /// Members shared by both part kinds. FrameBox and Frames start as empty objects and are
    /// therefore always written. Outline, Inlines, Operations and CADPositionList start null and
    /// produce no element until they are assigned.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class PartBaseBvx
    {
        [System.Xml.Serialization.XmlAttribute()]
        public string Version { get; set; } = "2.1.0";

        [System.Xml.Serialization.XmlAttribute()]
        public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";

        [System.Xml.Serialization.XmlAttribute()]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int PartId { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string PartNo { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int ReqQuantity { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Material { get; set; }

        public FrameBox FrameBox { get; set; } = new FrameBox();

        public FramesBvx Frames { get; set; } = new FramesBvx();

        public Outline.OutlineBvx Outline { get; set; }

        public Outline.InlinesBvx Inlines { get; set; }

        public CutOperations.OperationsBvx Operations { get; set; }

        public CADPositionListBvx CADPositionList { get; set; }

        [XmlIgnore] public LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts
            ParsedBeam { get; set; }

        /// <summary>
        /// Returns the beam's Revit element when ParsedBeam is set, otherwise the sheathing's
        /// element, otherwise null, so the beam wins when both are set. It is read-only and ignored
        /// by XML, so it is null after a file is read.
        /// </summary>
        [XmlIgnore] public Autodesk.Revit.DB.Element E
        {
            get
            {
                if (ParsedBeam != null)
                    return ParsedBeam.ParsedBeam.E;

                if (ParsedSheathing != null)
                    return ParsedSheathing.E;

                return null;
            }
        }

        [XmlIgnore] public LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.IParsedSheat ParsedSheathing { get; set; }

        /// <summary>
        /// Starts false, so CADPositionList is skipped on write even when it is filled. On read the
        /// serializer sets it to true when the element is present.
        /// </summary>
        [XmlIgnoreAttribute()] public bool CADPositionListSpecified { get; set; } = false;
    }

    public class Parts
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";

        /// <summary>
        /// Element names select the part class in file order. A null Items writes no children, and
        /// any other class in the list makes serialization throw.
        /// </summary>
        [XmlElement("PolygonalPart", typeof(PolygonalPart))]
        [XmlElement("RectangularPart", typeof(RectangularPart))]
        public List<object>? Items { get; set; }
    }

    /// <summary>
    /// Part sized by a single Thickness instead of the three dimensions of RectangularPart, and
    /// with only Offset1 and Offset3.
    /// </summary>
    public class PolygonalPart : PartBaseBvx
    {
        [System.Xml.Serialization.XmlAttribute()]
        public double Thickness { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int FinishedQuantity { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double Offset1 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double Offset3 { get; set; }

        /// <summary>
        /// Enum attributes such as this are written by their XML member name and are always
        /// present.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaYUsage { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaZUsage { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public bool AdjustFramebox { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public bool StandardPart { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Unit { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Grade { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Profile { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Surface { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Comments { get; set; }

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

        [System.Xml.Serialization.XmlAttribute()]
        public bool ForceGrainDirection { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string GrainDirection { get; set; }


        [System.Xml.Serialization.XmlAttribute()]
        public bool ForceVisibleFaceOnTopThe { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string StrategyKey { get; set; }

        /// <summary>
        /// Defaults to 1, so the attribute reads 1 unless a caller changes it.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public int VisibleFaceFrameId { get; set; } = 1;
    }

    /// <summary>
    /// Part sized by DimensionX, DimensionY and DimensionZ with four offsets. Its remaining
    /// attributes are its own copies of those on PolygonalPart, so a change to one class leaves the
    /// other as it was.
    /// </summary>
    public class RectangularPart : PartBaseBvx
    {
        [System.Xml.Serialization.XmlAttribute()]
        public bool Infinite { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double DimensionX { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double DimensionY { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double DimensionZ { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int FinishedQuantity { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double Offset1 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double Offset2 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double Offset3 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public double Offset4 { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaYUsage { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaZUsage { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public bool AdjustFramebox { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public bool StandardPart { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Unit { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Grade { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Profile { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Surface { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string Comments { get; set; }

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

        [System.Xml.Serialization.XmlAttribute()]
        public bool ForceGrainDirection { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string GrainDirection { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public bool ForceVisibleFaceOnTopThe { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string StrategyKey { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int VisibleFaceFrameId { get; set; } = 1;
    }
}
