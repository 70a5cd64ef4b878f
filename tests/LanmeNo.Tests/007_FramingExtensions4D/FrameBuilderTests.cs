/*
 * Builds frame members from a single ten-unit line and checks that the member takes the family
 * symbol given in the FrameBuilderSettings.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Features.FrameBuilder;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Frame members placed along given curves.</summary>
    public class FrameBuilderTests
    {
        [Fact]
        public void Each_curve_gets_a_member_of_the_settings_symbol()
        {
            var doc = new Document();
            doc.AddElement(new Level { Name = "L0" });
            var symbol = doc.AddElement(new FamilySymbol { Name = "Stud" });

            Assert.True(new FrameBuilder(new FrameBuilderSettings(symbol), doc).Build(new Curve[] { Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)) }));

            // Single fails the test if the build placed zero instances or more than one, so this
            // also checks that the one curve produced exactly one member.
            Assert.Equal(symbol.Id, new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single().Symbol.Id);
        }
    }
}
