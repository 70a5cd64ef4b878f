/*
 * Checks the king and trimmer stud editors of an opening. A symmetrical preview is followed by a
 * save with separate sides, and then the configuration's right-side connection must be the right
 * editor's own object. Both tests run the same steps and differ only in the editor type and the
 * name of the symmetry parameter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Prism.Events;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The left and right king and trimmer stud editors of an opening and their symmetry switch.</summary>
    public class CustomLeftAndRightVmTests
    {
        [Fact]
        public void After_a_symmetrical_preview_a_king_save_with_separate_sides_keeps_the_right_editors_connection()
        {
            var config = new DefaultOpeningFrameInfoBase();
            var vm = new CustomKingLeftAndRightVm(config, new EventAggregator());
            // The rule parameters are only looked up after this call has created them.
            vm.CreateRuleParameters(new Document(), new BeamTypesCahce(), ConfigurationType.Wood, StructuralMaterialType.Wood, false, null, false);
            var symmetry = vm.LeftKingsVm.RuleParameters.FindParameter("rpKingsAreSymetrical");

            // The symmetry is switched on and updated with true, then switched off and updated
            // with false, in that order.
            symmetry.ValueString = "True";
            vm.UpdateCustomJoinParameters(true);
            symmetry.ValueString = "False";
            vm.UpdateCustomJoinParameters(false);

            // Same requires the identical connection object, not an equal one.
            Assert.Same(vm.RightKingsVm.CustomConnection, config.CustomKingType.CustomKingTypeRight);
        }

        [Fact]
        public void After_a_symmetrical_preview_a_trimmer_save_with_separate_sides_keeps_the_right_editors_connection()
        {
            var config = new DefaultOpeningFrameInfoBase();
            var vm = new CustomTrimmerLeftAndRightVm(config, new EventAggregator());
            vm.CreateRuleParameters(new Document(), new BeamTypesCahce(), ConfigurationType.Wood, StructuralMaterialType.Wood, false, null, false);
            // The trimmer's symmetry parameter has a different name from the king's, so each name
            // must match exactly.
            var symmetry = vm.LeftTrimmersVm.RuleParameters.FindParameter("rpAreSymetrical");

            symmetry.ValueString = "True";
            vm.UpdateCustomJoinParameters(true);
            symmetry.ValueString = "False";
            vm.UpdateCustomJoinParameters(false);

            // The right side must keep the right editor's connection even though the earlier
            // symmetrical update came first.
            Assert.Same(vm.RightTrimmersVm.CustomConnection, config.CustomTrimmerType.CustomTypeRight);
        }
    }
}
