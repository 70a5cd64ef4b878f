using BTLxXml;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btl;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The position code the BTL writer puts in a marking text's P04: looked up from the text's flag and its
    /// vertical and horizontal place, with rotated overlapping text taking its own code.
    /// </summary>
    public class BtlMarkingTextCodeTests
    {
        [Fact]
        public void A_marking_text_gets_the_code_of_its_place_and_rotated_overlapping_text_its_own()
        {
            var provider = new MarkingTextPositionAndAlignmentProvider();

            Assert.Equal(169, provider.CalculateNumber(new TextType()));
            Assert.Equal(148, provider.CalculateNumber(new TextType { TextYesNo = BtlMarkingTextYesNo.No, VerticalPosition = BtlMarkingVerticalPosition.Below, HorizontalPosition = BtlMarkingHorizontalPosition.Left }));
            Assert.Equal(1093, provider.CalculateNumber(new TextType { RotatedAsOverllaping = true }));
        }
    }
}
