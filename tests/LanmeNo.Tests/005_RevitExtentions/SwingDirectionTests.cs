/*
 * Checks how the swing-direction writer turns a door's HandFlipped and FacingFlipped flags into
 * the configured left or right mark, stored in the door's "Swing" text parameter.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Config;
using Xunit;
using SwingDirectionWriter = LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.SwingDirection;

namespace LanmeNo.Tests.RevitExtentions
{
    public class SwingDirectionTests
    {
        private static FamilyInstance Door(Document doc, bool handFlipped, bool facingFlipped)
        {
            var door = doc.AddElement(new FamilyInstance { HandFlipped = handFlipped, FacingFlipped = facingFlipped });
            door.AddParameter(new Parameter(new InternalDefinition("Swing", SpecTypeId.String.Text), StorageType.String));
            return door;
        }

        /// <summary>
        /// Runs either WriteFlip or Write on the door, then returns the string the run stored.
        /// </summary>
        private static string Written(FamilyInstance door, SDConfig config, bool handFlipOnly = false)
        {
            if (handFlipOnly) SwingDirectionWriter.WriteFlip(door, config);
            else SwingDirectionWriter.Write(door, config);
            return door.LookupParameter("Swing").AsString();
        }

        [Fact]
        public void A_doors_swing_is_written_as_the_left_or_right_mark()
        {
            var doc = new Document("Swing");
            var config = new SDConfig("Doors", "Swing") { MarkLeft = "L", MarkRight = "R" };

            // A single flip of either kind gives R, while no flip or both flips give L, so the two
            // flags combine as an exclusive or.
            Assert.Equal("L", Written(Door(doc, false, false), config));
            Assert.Equal("R", Written(Door(doc, true, false), config));
            Assert.Equal("R", Written(Door(doc, false, true), config));
            Assert.Equal("L", Written(Door(doc, true, true), config));
            // WriteFlip looks only at the hand flip, so a door that is only facing-flipped stays
            // L.
            Assert.Equal("L", Written(Door(doc, false, true), config, handFlipOnly: true));

            // Inverting the swing direction swaps the marks, so a door with no flips now gets R.
            config.InversedSwingDirection = true;
            Assert.Equal("R", Written(Door(doc, false, false), config));
        }
    }
}
