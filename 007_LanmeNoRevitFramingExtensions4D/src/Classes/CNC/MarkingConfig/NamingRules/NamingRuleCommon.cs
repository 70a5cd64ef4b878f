/*
 * The common naming rule of a CNC marking rule: it names the element as a whole and says on which
 * side of the member its markings are laid out, and the sides offered for its mark label.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    public partial class NamingRuleCommon : NamingRule
    {
        public LayoutMarkingSideEnum MarkingSide { get; set; }

        /// <summary>The sides the window offers for the mark label (not saved).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<LayoutMarkingSideEnum> MarkLabelSides { get; set; }
    }
}
