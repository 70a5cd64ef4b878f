/*
 * Checks compass orientation. SaveElementOrientation writes a wall's facing direction as
 * translated compass text into a named string parameter and reports success.
 * GetOrientationFromAngle maps an angle in radians to a compass point, using eight points by
 * default or sixteen when the config asks for them.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class OrientationTests
    {
        /// <summary>
        /// Builds a straight wall along the given line and adds an empty Orientation text parameter
        /// to receive the result.
        /// </summary>
        private static Wall WallWithOrientationParameter(Document doc, XYZ start, XYZ end)
        {
            var wall = Wall.Create(doc, Line.CreateBound(start, end), ElementId.InvalidElementId, false);
            wall.AddParameter(new Parameter(new InternalDefinition("Orientation", SpecTypeId.String.Text), StorageType.String));
            return wall;
        }

        [Fact]
        public void A_walls_facing_side_is_written_as_its_compass_point()
        {
            var doc = new Document("Orientation");
            var northFacing = WallWithOrientationParameter(doc, new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            // The same span with its ends swapped flips the facing side, so one wall reads N and
            // the other S.
            var southFacing = WallWithOrientationParameter(doc, new XYZ(10, 0, 0), new XYZ(0, 0, 0));

            Assert.True(OrientationServices.SaveElementOrientation(northFacing, "Orientation"));
            Assert.True(OrientationServices.SaveElementOrientation(southFacing, "Orientation"));

            Assert.Equal(OrientationUtis.GetTranslated(Orientation.N), northFacing.LookupParameter("Orientation").AsString());
            Assert.Equal(OrientationUtis.GetTranslated(Orientation.S), southFacing.LookupParameter("Orientation").AsString());
        }

        [Fact]
        public void Angles_fall_into_eight_or_sixteen_compass_points_counter_clockwise_from_north()
        {
            var sixteen = new CalculateOrientationConfig { Compass = CalculateOrientationConfig.CompasePointsKey.Point16 };

            // Angles run counter-clockwise from north. With eight points, pi/2 is a quarter turn
            // to W and -pi/4 an eighth turn clockwise to NE. With sixteen points, pi/8 lands on
            // NNW and -3pi/8 on ENE.
            Assert.Equal(Orientation.W, OrientationServices.GetOrientationFromAngle(System.Math.PI / 2));
            Assert.Equal(Orientation.NE, OrientationServices.GetOrientationFromAngle(-System.Math.PI / 4));
            Assert.Equal(Orientation.NNW, OrientationServices.GetOrientationFromAngle(System.Math.PI / 8, sixteen));
            Assert.Equal(Orientation.ENE, OrientationServices.GetOrientationFromAngle(-3 * System.Math.PI / 8, sixteen));
        }
    }
}
