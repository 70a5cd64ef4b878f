/*
 * The tabs of one kind of member's node in the marking configuration window, with their captions,
 * and whether its marks are named by a rule over the member's parameters.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MemberMarkingTabSettings
    {
        public bool UseNamingRuleByParameterForMark { get; set; }

        public bool UseNamingRuleByParameterForPositionMark { get; set; }

        public bool AddCommonSettingsTab { get; set; }

        public bool AddMemberMarkingTab { get; set; }

        public string MemberMarkTabCaption { get; set; }

        public bool AddMaterialTab { get; set; }

        public string MaterialTabCaption { get; set; }

        public bool AddMemberTypeNameTab { get; set; }

        public string MemberTypeNameTabCaption { get; set; }

        public bool AddMemberTypeIdNameTab { get; set; }

        public string MemberTypeIdNameTabCaption { get; set; }

        public bool AddMaterialSpeciesNameTab { get; set; }

        public bool AddPrintElementPositionMakingTab { get; set; }

        public bool AddAnnotationTab { get; set; }

        public bool AddModuleMarkingTab { get; set; }

        public bool AddTypeNameTypeIdForSpida { get; set; }

        public bool AddElementNumberTab { get; set; }

        public bool AddGroupTab { get; set; }

        public bool AddAssemblyNumberTab { get; set; }
    }
}
