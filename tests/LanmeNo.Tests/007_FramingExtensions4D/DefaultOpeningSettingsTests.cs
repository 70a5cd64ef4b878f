/*
 * Checks opening settings in three ways. A default opening configuration name is built from a
 * prefix, a bearing type and an opening type. Some element kinds count as openings to frame and
 * others do not. Trimmer stud counts typed into an opening's rule parameters reach its properties
 * after UpdateFromRuleParameters.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The default frame settings an opening starts from, and which elements frame as openings.</summary>
    public class DefaultOpeningSettingsTests
    {
        /// <summary>
        /// Each name is prefix + opening word + bearing word + " Framing". Window and Door keep
        /// their words, while SystemOpening and Undefined both give "Opening". For example, Bearing
        /// with Door gives "C1-Door Bearing Framing".
        /// </summary>
        [Theory]
        [InlineData(BearingType.Bearing, WallOpeningType.Window, "C1-Window Bearing Framing")]
        [InlineData(BearingType.Bearing, WallOpeningType.Door, "C1-Door Bearing Framing")]
        [InlineData(BearingType.Bearing, WallOpeningType.SystemOpening, "C1-Opening Bearing Framing")]
        [InlineData(BearingType.NonBearing, WallOpeningType.Window, "C1-Window Non-bearing Framing")]
        [InlineData(BearingType.NonBearing, WallOpeningType.Door, "C1-Door Non-bearing Framing")]
        [InlineData(BearingType.NonBearing, WallOpeningType.Undefined, "C1-Opening Non-bearing Framing")]
        public void The_default_opening_configuration_follows_bearing_and_opening_type(BearingType bearing, WallOpeningType opening, string expected)
        {
            var data = new FrameConfigurationData("guid", "Wall", ConfigurationType.Wood, bearing, opening);

            // The prefix "C1-" is passed separately and ends up at the front of the name.
            Assert.Equal(expected, GlobalOpeningSettings.GetDefaultOpeningConfiguration(data, "C1-"));
        }

        [Fact]
        public void Doors_windows_and_curtain_walls_frame_as_openings_while_other_walls_and_elements_do_not()
        {
            var doc = new Document();
            var curtain = doc.AddElement(new WallType { Name = "Curtain", Kind = WallKind.Curtain });
            var basic = doc.AddElement(new WallType { Name = "Basic" });
            // Builds a 10-long wall of the given type and sets its category to walls, which the
            // category check reads.
            Wall WallOf(WallType type)
            {
                var wall = Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), type.Id, ElementId.InvalidElementId, 3, 0, false, false);
                wall.Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls);
                return wall;
            }

            Assert.True(GlobalOpeningSettings.IsValidOpeningCategory(Add(doc, BuiltInCategory.OST_Windows)));
            // A curtain wall counts as an opening, but a wall of a basic type does not.
            Assert.True(GlobalOpeningSettings.IsValidOpeningCategory(WallOf(curtain)));
            Assert.False(GlobalOpeningSettings.IsValidOpeningCategory(WallOf(basic)));
            Assert.False(GlobalOpeningSettings.IsValidOpeningCategory(Add(doc, BuiltInCategory.OST_Furniture)));
            // Doors don't count as non-door-window openings, while shaft openings do.
            Assert.False(GlobalOpeningSettings.IsNonDoorWindowOpening(BuiltInCategory.OST_Doors));
            Assert.True(GlobalOpeningSettings.IsNonDoorWindowOpening(BuiltInCategory.OST_ShaftOpening));
        }

        [Fact]
        public void The_trimmer_stud_counts_typed_on_the_opening_page_are_kept()
        {
            var doc = new Document();
            var opening = new DefaultOpeningFrameInfoBase();
            // The rule parameters must exist before they are looked up by name. First throws if a
            // name is missing.
            opening.CreateRuleParameters(doc, "", "", ConfigurationType.Wood, StructuralMaterialType.Wood);
            opening.RuleParametersB.First(x => x.Name == "TopTrimmerStudCount").ValueString = "3";
            opening.RuleParametersB.First(x => x.Name == "BottomTrimmerStudCount").ValueString = "2";

            // The typed strings "3" and "2" only reach the integer counts through this call.
            opening.UpdateFromRuleParameters(doc);

            Assert.Equal(3, opening.TopTrimmerStudCount);
            Assert.Equal(2, opening.BottomTrimmerStudCount);
        }
    }
}
