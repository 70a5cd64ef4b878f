/*
 * Whether the marking window needs the parameters its naming rules can be made of: the rules name
 * by parameter, so they are collected when the window shows any node with a naming rule.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public partial class MarkingConfigUISettings
    {
        public bool CollectNamingRulesByParameter() =>
            AddFrameNamingNode || AddPlatesMarkingNode || AddStudsMarkingNode || AddCltPanelsMarkingNode ||
            AddSheathingNode || AddDetailsNode || AddNailersNode;
    }
}
