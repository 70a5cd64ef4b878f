/*
 * The stud spacing row of the vertical studs page: how the studs are spaced (from the start, the
 * end, both, ...) and how the first stud is placed, with the rows of the offsets and spacing it
 * shows together (first and last stud offsets, spacing, spacing limit) and the offsets calculated
 * from them. FormDefaultConfig marks the row of a default configuration (no end stud offset of its
 * own); FreeBothEndsVisible shows the free-both-ends choice.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class VerticalSpacingVM : BindableBase
    {
        private SpacingType _studSpacingType;
        private FirstStudSpacingType _firstStudSpacingType;
        private bool _freeBothEndsVisible;

        public RuleParameterExtended RuleDGL1 { get; set; }

        public RuleParameterExtended RuleSPACING { get; set; }

        public RuleParameterExtended RuleSPLM { get; set; }

        public RuleParameterExtended RuleDGR1 { get; set; }

        /// <summary>The row that holds this model.</summary>
        public RuleParameterExtended RuleStudSpacingVm { get; set; }

        public RuleParameterExtended RuleCalculatedDGL1 { get; set; }

        public RuleParameterExtended RuleCalculatedDGR1 { get; set; }

        public SpacingType StudSpacingType
        {
            get => _studSpacingType;
            set => SetProperty(ref _studSpacingType, value);
        }

        public FirstStudSpacingType FirstStudSpacingType
        {
            get => _firstStudSpacingType;
            set => SetProperty(ref _firstStudSpacingType, value);
        }

        public bool FormDefaultConfig { get; set; }

        public bool FreeBothEndsVisible
        {
            get => _freeBothEndsVisible;
            set => SetProperty(ref _freeBothEndsVisible, value);
        }
    }
}
