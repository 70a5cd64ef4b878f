using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Model;
using Xunit;

namespace LanmeNo.Tests.InsertExtensions
{
    /// <summary>
    /// Where a rule's details (nails) fall along a member's line, as 003's nailers ask the layouter
    /// with no host: new DetailsLayouter(null, rule, doc, null).GetDetailLayouts(line), then each
    /// layout's points. The line runs 10 ft along X.
    /// </summary>
    public class DetailLayoutRulesTests
    {
        private static double[] Nails(LayoutDirection direction, LayoutRule rule, double startOffset, double endOffset, double spacing, int number = 1)
        {
            // SDRule's constructor fills its detail tab's type list, which names System.Drawing: the
            // rule is taken uninitialized and given the axis and connection settings the nailers set.
            var sdRule = (SDRule)RuntimeHelpers.GetUninitializedObject(typeof(SDRule));
            sdRule.XAxis = new XAxisSettings
            {
                LayoutDirection = direction, LayoutRule = rule, StartOffset = startOffset, EndOffset = endOffset,
                SideOffset = 0, FixedMaximalDistance = spacing, FixedNumberInteger = number,
            };
            sdRule.ConnTypeSettings = new ConnTypeSettings();
            var layouts = new DetailsLayouter(null, sdRule, new Document("Frame"), null).GetDetailLayouts(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)));
            return layouts.SelectMany(l => l.LayoutPoints()).Select(p => System.Math.Round(p.LayoutLocation.X, 6)).ToArray();
        }

        [Fact]
        public void Start_to_end_rules_fill_the_line_between_the_offsets()
        {
            // As many as the spacing allows from the start offset; a fixed number spread evenly;
            // at most the spacing apart, ends included.
            Assert.Equal(new[] { 1.0, 4, 7 }, Nails(LayoutDirection.StartEnd, LayoutRule.FixedSpacingMaxIntegerEqual, 1, 1, 3));
            Assert.Equal(new[] { 1.0, 3, 5, 7, 9 }, Nails(LayoutDirection.StartEnd, LayoutRule.MaximalSpacingIntegerEqual, 1, 1, 3, 5));
            Assert.Equal(new[] { 1.0, 3.666667, 6.333333, 9 }, Nails(LayoutDirection.StartEnd, LayoutRule.FixedSpacingMinIntegerEqual, 1, 1, 3));
        }

        [Fact]
        public void Start_and_end_rules_lay_out_from_their_own_end_and_offset()
        {
            Assert.Equal(new[] { 2.0, 4.5, 7 }, Nails(LayoutDirection.Start, LayoutRule.fixednumberAndfixeddistance, 2, 0, 2.5, 3));
            Assert.Equal(new[] { 9.0, 6.5, 4 }, Nails(LayoutDirection.End, LayoutRule.fixednumberAndfixeddistance, 0, 1, 2.5, 3));
            Assert.Equal(new[] { 2.0, 5, 8 }, Nails(LayoutDirection.Start, LayoutRule.FixedSpacingMaxIntegerEqual, 2, 0, 3));
        }

        [Fact]
        public void A_layout_without_an_end_gives_a_line_one_spacing_long_from_its_moved_start()
        {
            // Start at 0, moved by 1, spacing 2: the line runs from 1 to 3, the move counted once.
            var line = new DetailsLayout(false, XYZ.Zero, XYZ.BasisX, 1, 2, 1, 0, 0).LayoutLines();

            Assert.Equal(1.0, line.GetEndPoint(0).X, 6);
            Assert.Equal(3.0, line.GetEndPoint(1).X, 6);
        }
    }
}
