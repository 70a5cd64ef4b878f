/*
 * The common naming rule of a CNC marking rule: it names the element as a whole and says on which
 * side of the member its markings are laid out.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    public class NamingRuleCommon : NamingRule
    {
        public LayoutMarkingSideEnum MarkingSide { get; set; }
    }
}
