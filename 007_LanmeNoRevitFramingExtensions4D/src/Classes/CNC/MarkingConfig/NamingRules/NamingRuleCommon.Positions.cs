/*
 * The member and position marking switches of a common naming rule, as the CNC export reads them:
 * whether the members are marked with their names and the positions of the members they meet, on
 * which side, and which of those positions are printed. Saved with the rule.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    public partial class NamingRuleCommon
    {
        /// <summary>The members are marked with their mark names.</summary>
        public bool MarkMembers { get; set; }

        /// <summary>The positions of the members connected to a member are marked on it.</summary>
        public bool MarkPositionMembers { get; set; }

        /// <summary>The side the member positions are marked on.</summary>
        public LayoutMarkingSideEnum MarkPositionSide { get; set; }

        /// <summary>The positions of the connected members are printed on the member.</summary>
        public bool PrintMembersPositions { get; set; }

        /// <summary>The printed positions are projected to one side of the member, MembersPositionsProjectedToSide.</summary>
        public bool PrintMembersPositionsProjectedToSide { get; set; }

        public LayoutMarkingSideEnum MembersPositionsProjectedToSide { get; set; }

        /// <summary>Arrows showing the side of each position are printed.</summary>
        public bool PrintSidePositionArrows { get; set; }

        /// <summary>The lines of the detail positions are printed.</summary>
        public bool PrintDetailPositionLines { get; set; }

        /// <summary>The position markings are filtered by the two Include switches below.</summary>
        public bool EnableMarkPositionMembers { get; set; }

        /// <summary>Positions of members turned against the marked member are kept.</summary>
        public bool IncludeRotatedPrintElementPositions { get; set; }

        /// <summary>Positions of members whose end cuts don't touch the position plane are kept.</summary>
        public bool IncludeWithCutEndsPrintElementPositions { get; set; }
    }
}
