/*
 * Gives the operation list a Version attribute and one mixed Items list, where the XML element
 * name decides which operation class each entry becomes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;
public partial class OperationsBvx
{
    [XmlAttributeAttribute()]
    public string Version { get; set; }

    /// <summary>
    /// On reading, a SawCut element becomes a SawCut212, and the other listed names map the same
    /// way; on writing, each item's runtime type picks its element name, so an item of an unlisted
    /// type cannot be written.
    /// </summary>
    [XmlElement("ArchCut", typeof(ArchCut))]
    [XmlElement("BirdsMouth", typeof(BirdsMouth))]
    [XmlElement("DovetailMortise", typeof(DovetailMortiseBvx))]
    [XmlElement("Drilling", typeof(Drilling))]
    [XmlElement("Freeform", typeof(Freeform))]
    [XmlElement("Layout", typeof(Layout))]
    [XmlElement("Mortise", typeof(MortiseBvx))]
    [XmlElement("Pocket", typeof(Pocket))]
    [XmlElement("SawCut", typeof(SawCut212))]
    [XmlElement("Slot", typeof(Slot))]
    [XmlElement("Tenon", typeof(TenonBvx))]
    [XmlElement("TextOutput", typeof(TextOutput))]
    [XmlElement("RoundedPocket", typeof(RoundedPocket))]
    [XmlElement("HipRidgeCut", typeof(HipRidgeCut))]
    [XmlElement("Contour", typeof(Contour))]
    public List<object>? Items { get; set; }

}
