/*
 * Checks the two extension predicates on TrimmerType that decide whether a sill or header may pass
 * a trimmer. They depend only on the enum value and, at header level, on the StudType of the
 * header, so no document is built.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Whether a joined opening's sill or header may run over a trimmer, by where the trimmer starts and ends.</summary>
    public class TrimmerPassThroughRulesTests
    {
        [Fact]
        public void A_sill_passes_trimmers_standing_on_it_or_ending_under_it_but_not_one_from_the_bottom_plate_up_past_it()
        {
            // Each TrimmerType name reads as where the trimmer starts and where it ends.
            // SillToHeader starts on the sill and BottomFrameToSill ends under it, so both pass;
            // the two that rise from the bottom plate past the sill are refused.
            Assert.True(TrimmerType.SillToHeader.IsTrimmerAllowingToPassAtSillLevel());
            Assert.True(TrimmerType.BottomFrameToSill.IsTrimmerAllowingToPassAtSillLevel());
            Assert.False(TrimmerType.BottomFrameToHeader.IsTrimmerAllowingToPassAtSillLevel());
            Assert.False(TrimmerType.BottomFrameToTopFrame.IsTrimmerAllowingToPassAtSillLevel());
        }

        [Fact]
        public void A_header_passes_trimmers_ending_under_it_and_a_top_support_header_also_one_ending_on_it()
        {
            Assert.True(TrimmerType.BottomFrameToHeader.IsTrimmerAllowingToPassAtHeaderLevel(StudType.HeaderStud));
            Assert.True(TrimmerType.HeaderToTopFrame.IsTrimmerAllowingToPassAtHeaderLevel(StudType.HeaderStud));
            Assert.False(TrimmerType.BottomFrameToTopSupportHeader.IsTrimmerAllowingToPassAtHeaderLevel(StudType.HeaderStud));
            Assert.False(TrimmerType.SillToTopFrame.IsTrimmerAllowingToPassAtHeaderLevel(StudType.HeaderStud));

            // With a top support header stud the result flips for two types:
            // BottomFrameToTopSupportHeader now ends on the header and passes, while
            // HeaderToTopFrame is refused.
            Assert.True(TrimmerType.BottomFrameToTopSupportHeader.IsTrimmerAllowingToPassAtHeaderLevel(StudType.TopSupportHeaderStud));
            Assert.False(TrimmerType.HeaderToTopFrame.IsTrimmerAllowingToPassAtHeaderLevel(StudType.TopSupportHeaderStud));
        }
    }
}
