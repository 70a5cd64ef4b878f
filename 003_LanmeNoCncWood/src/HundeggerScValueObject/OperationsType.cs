/*
 * Holds a part's operations as one mixed list that XmlSerializer writes as sibling elements, each
 * named by the choice entry at the same index. Items and OperationChoiseTypeArray are read
 * together, so both must be set and have equal length. Each choice must be one whose XmlElement
 * maps to the item's type, or serialization fails.
 */
namespace HundeggerScValueObject {
    using System.Xml.Serialization;

    /// <summary>The operations of a part, in machining order; OperationChoiseTypeArray names the element each item is written as.</summary>
    [System.SerializableAttribute()]
    public class OperationsType {

        /// <summary>
        /// Each XmlElement ties an element name to a class, and the ItemsChoiceType member of the
        /// same name selects it. Lap pairs with SeatCutType and TextOutput with HHTextType, the
        /// names that differ from their classes. Items are written in array order without namespace
        /// qualification, and a null Items writes no operation elements.
        /// </summary>
        [XmlElement("ArchCut", typeof(ArchCutType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("BirdsMouth", typeof(BirdsMouthType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("BraceShoulder", typeof(BraceShoulderType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Contour", typeof(ContourType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("DovetailMortise", typeof(DovetailMortiseType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("DovetailTenon", typeof(DovetailTenonType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Drilling", typeof(DrillingType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("HipRidgeCut", typeof(HipRidgeCutType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Housing", typeof(HousingType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Lap", typeof(SeatCutType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("LayoutLine", typeof(LayoutLineType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Marking", typeof(MarkingType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Mortise", typeof(MortiseType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("ProfileContour", typeof(ProfileContourType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("SawCut", typeof(SawCutType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("SlopingBirdsmouth", typeof(SlopingBirdsmouthType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Tenon", typeof(TenonType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("TextOutput", typeof(HHTextType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("VCut", typeof(VCutType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("ValleyRafterBirdsmouth", typeof(ValleyRafterBirdsmouthType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlChoiceIdentifier("OperationChoiseTypeArray")]
        public object[] Items { get; set; }

        [XmlIgnore()]
        public ItemsChoiceType[] OperationChoiseTypeArray { get; set; }
    }
}
