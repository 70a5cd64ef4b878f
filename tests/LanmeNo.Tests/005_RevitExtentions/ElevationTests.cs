/*
 * Writes or returns the elevations of an element measured in four ways, chosen by a code. The
 * element's bounding box runs from z = 4 to 5, its level is at 3, the next level is at 6, and the
 * project position has an elevation of 100.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class ElevationTests
    {
        [Fact]
        public void Elevations_are_written_from_the_bounding_box_relative_to_the_project_the_shared_base_point_or_a_level()
        {
            var doc = new Document("Elevations");
            var ground = doc.AddElement(new Level { Elevation = 3 });
            doc.AddElement(new Level { Elevation = 6 });
            var element = doc.AddElement(new FamilyInstance { LevelId = ground.Id, BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 4), Max = new XYZ(1, 1, 5) } });
            var parameter = element.AddParameter(new Parameter(new InternalDefinition("Elevation", SpecTypeId.Length), StorageType.Double));
            doc.ActiveProjectLocation.ProjectPosition = new ProjectPosition(0, 0, 100, 0);
            var elements = new List<Element> { element };

            CalculateElevations.CalculateElevationss("PT", elements, "Elevation", null, false);
            Assert.Equal(5, parameter.AsDouble(), 6);
            CalculateElevations.CalculateElevationss("SB", elements, "Elevation", null, false);
            Assert.Equal(104, parameter.AsDouble(), 6);
            CalculateElevations.CalculateElevationss("LC", elements, "Elevation", null, false);
            // The LC value of 1.5 matches the box's mid-height of 4.5 minus the ground level's 3.
            Assert.Equal(1.5, parameter.AsDouble(), 6);
            // With justCalculate the LAC value is returned and not written: -1.5 matches 4.5 minus
            // the level at 6, and the parameter keeps its earlier 1.5.
            Assert.Equal(-1.5, CalculateElevations.CalculateElevationss("LAC", elements, "Elevation", null, false, justCalculate: true), 6);
            Assert.Equal(1.5, parameter.AsDouble(), 6);
        }
    }
}
