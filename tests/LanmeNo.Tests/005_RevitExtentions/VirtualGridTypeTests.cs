/*
 * Tests how a virtual grid's type is read from a Generic Model family symbol's text parameters. It
 * also tests that grid sub-components are found inside spaces when the space list begins with an
 * unplaced space.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class VirtualGridTypeTests
    {
        /// <summary>
        /// Each symbol carries a single text parameter, so every case shows which parameter and
        /// value decide the type.
        /// </summary>
        private static FamilySymbol GridSymbol(Document doc, string name, string value)
        {
            var fs = doc.AddElement(new FamilySymbol { Name = "Grid", Category = Category.GetCategory(doc, BuiltInCategory.OST_GenericModel) });
            fs.AddParameter(new Parameter(new InternalDefinition(name, SpecTypeId.String.Text), StorageType.String)).Set(value);
            return fs;
        }

        [Fact]
        public void Grid_type_follows_the_classification_parameter_then_the_old_sprinkler_marker_else_return()
        {
            var doc = new Document("Project");
            // The classification parameter holding the supply value gives Supply. The older
            // sub-component parameter holding the sprinkler value gives Sprinkler. A
            // classification with any other value, or no symbol at all, falls back to Return.
            Assert.Equal(VirtualGridType.Supply, VirtualGridTypeUtilities.GetGridType(
                GridSymbol(doc, GlobalParametersVG.VirtualGridClassificationTypeParameter, GlobalParametersVG.VirtualGridSubComponentParameterValueSupply)));
            Assert.Equal(VirtualGridType.Sprinkler, VirtualGridTypeUtilities.GetGridType(
                GridSymbol(doc, GlobalParametersVG.VirtualGridSubComponentParameter, GlobalParametersVG.VirtualGridSubComponentParameterValueSprinkler)));
            Assert.Equal(VirtualGridType.Return, VirtualGridTypeUtilities.GetGridType(
                GridSymbol(doc, GlobalParametersVG.VirtualGridClassificationTypeParameter, "Other")));
            Assert.Equal(VirtualGridType.Return, VirtualGridTypeUtilities.GetGridType(null));
        }

        [Fact]
        public void Grid_members_are_still_found_when_an_unplaced_space_comes_first_in_the_list()
        {
            var doc = new Document("Spaces");
            // The unplaced space has no bounding box and comes first in the list.
            var unplaced = doc.AddElement(new Space());
            var space = doc.AddElement(new Space { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(10, 10, 10) } });
            // The terminal's box from (4,4,8) to (5,5,9) lies inside the placed space's box, and
            // its Space property points at that space.
            var terminal = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_DuctTerminal), Space = space, BoundingBox = new BoundingBoxXYZ { Min = new XYZ(4, 4, 8), Max = new XYZ(5, 5, 9) } });

            var found = VirtualGridSubcomponent.GetAllVGSubcomponentsInSpatialElements(new List<SpatialElement> { unplaced, space }, null,
                new List<long> { (long)BuiltInCategory.OST_DuctTerminal }, new SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_DuctTerminal }));

            // Only the terminal is returned, so passing the unplaced space first does not end the
            // search.
            Assert.Equal(new[] { terminal }, found);
        }
    }
}
