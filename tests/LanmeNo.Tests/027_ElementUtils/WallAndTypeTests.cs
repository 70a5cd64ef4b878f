/*
 * Tests the wall helpers (creating a wall, choosing a wall end, shortening and lengthening, height
 * and joins), compound-structure thickness and material checks, and room and space lookups.
 * NewWall gives each wall test the same wall from the origin to (10, 0, 0) on "Level 1", so the
 * expected numbers below follow from that line and its 0.1 + 0.5 layers.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.WallUtils;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    public class WallAndTypeTests
    {
        private readonly Document _doc = new Document();

        /// <summary>A 10 ft wall along X from the origin, of a type with a 0.1 finish and a 0.5 core.</summary>
        private Wall NewWall(out WallType type, out Material timber)
        {
            timber = _doc.AddElement(new Material { Name = "Timber" });
            type = _doc.AddElement(new WallType { Name = "Frame" });
            // The finish layer has no material and the structure layer uses timber; the material
            // check test relies on this first layer lacking one.
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.1, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, timber.Id),
            }));
            var level = _doc.AddElement(new Level { Name = "Level 1" });
            // The 3 is the height that the unconnected-height test reads back.
            return WallUtilities.NewWall(_doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), type, level, 3, 0, false, false);
        }

        [Fact]
        public void A_new_wall_stands_on_its_level_with_its_type()
        {
            var wall = NewWall(out var type, out _);

            Assert.Same(type, wall.WallType);
            Assert.Equal("Level 1", _doc.GetElement(wall.LevelId).Name);
            // GetWall looks the wall up again by its UniqueId and returns the same object.
            Assert.Same(wall, WallUtilities.GetWall(wall.UniqueId, _doc));
        }

        [Fact]
        public void A_clicked_point_picks_the_nearer_wall_end()
        {
            var wall = NewWall(out _, out _);

            // (9, 1, 0) is nearer the end at x = 10, so the result is End; (2, 0, 0) is nearer the
            // origin, so it is Start.
            Assert.Equal(WallEndType.End, WallUtilities.GetWallEndFromClickedPoint(wall, new XYZ(9, 1, 0)));
            Assert.Equal(WallEndType.Start, WallUtilities.GetWallEndFromClickedPoint(wall, new XYZ(2, 0, 0)));
        }

        [Fact]
        public void Shortening_or_lengthening_moves_only_the_chosen_end()
        {
            var wall = NewWall(out _, out _);

            // Index 1 is the end and 0 the start: shortening end 1 by 2 moves it from x = 10 to 8,
            // lengthening start 0 by 1 moves it from 0 to -1, and end 1 then still reads 8.
            Assert.True(new XYZ(8, 0, 0).IsAlmostEqualTo(WallUtilities.MakeWallShorter(wall, 1, 2)));
            Assert.True(new XYZ(-1, 0, 0).IsAlmostEqualTo(WallUtilities.MakeWallLonger(wall, 0, 1)));
            Assert.True(new XYZ(8, 0, 0).IsAlmostEqualTo(WallUtilities.GetWallEndPoint(wall, 1)));
        }

        [Fact]
        public void An_unconnected_wall_is_as_high_as_set_and_a_constrained_one_reaches_its_top_level()
        {
            var wall = NewWall(out _, out _);
            // The Top Constraint parameter carries the WALL_HEIGHT_TYPE identity; setting it to
            // InvalidElementId leaves the wall unconnected.
            var topType = wall.AddParameter(new Parameter(new InternalDefinition("Top Constraint", null, BuiltInParameter.WALL_HEIGHT_TYPE), StorageType.ElementId));
            topType.Set(ElementId.InvalidElementId);
            wall.AddParameter(new Parameter(new InternalDefinition("Top Offset", null, BuiltInParameter.WALL_TOP_OFFSET), StorageType.Double)).Set(0.5);

            // Unconnected, the height is the 3 set at creation; the 0.5 top offset is not added.
            Assert.Equal(3, wall.GetWallHeight(), 9);

            topType.Set(_doc.AddElement(new Level { Name = "Roof", Elevation = 4, ProjectElevation = 4 }).Id);

            // With "Roof" at elevation 4 as the top constraint, the height is 4 + 0.5 top offset =
            // 4.5, measured from "Level 1", which was created with no elevation set.
            Assert.Equal(4.5, wall.GetWallHeight(), 9);
        }

        [Fact]
        public void Joins_are_disallowed_only_at_a_real_wall_end()
        {
            var wall = NewWall(out _, out _);

            // Midlle is not a wall end and changes nothing; End disallows the join at end 1 only,
            // so end 0 stays allowed.
            WallUtilities.DisallowWallJoinAtEnd(wall, WallEndType.Midlle);
            WallUtilities.DisallowWallJoinAtEnd(wall, WallEndType.End);
            Assert.True(Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 0));
            Assert.False(Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 1));

            // AllowWallJoins allows the join at end 1 again.
            WallUtilities.AllowWallJoins(wall);
            Assert.True(Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 1));
        }

        [Fact]
        public void A_types_thickness_is_its_layers_and_every_layer_needs_a_material()
        {
            var wall = NewWall(out var type, out var timber);

            // 0.1 + 0.5 = 0.6, both from the type and from the wall's own overload.
            Assert.Equal(0.6, CompoundStructureLayerUtils.GetThicknessFromLayers(type), 9);
            Assert.Equal(0.6, CompoundStructureLayerUtils.GetThicknessFromLayerss(wall), 9);
            // False because the finish layer's material is InvalidElementId.
            Assert.False(CompoundStructureLayerUtils.AllLayersHasMaterialAssigned(type));

            var layers = type.GetCompoundStructure().GetLayers();
            layers[0].MaterialId = timber.Id;
            // The changed layer list is written back through a new compound structure before the
            // check is run again.
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layers));
            Assert.True(CompoundStructureLayerUtils.AllLayersHasMaterialAssigned(type));
        }

        [Fact]
        public void A_ceiling_types_thickness_is_its_layers()
        {
            var type = _doc.AddElement(new CeilingType { Name = "Ceiling" });
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.2, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
            }));

            // 0.05 + 0.2 = 0.25; neither layer needs a material for its thickness to be counted.
            Assert.Equal(0.25, CompoundStructureLayerUtils.GetThickness(type), 9);
        }

        [Fact]
        public void A_rooms_height_runs_from_its_raised_base_to_its_upper_limit()
        {
            var ground = _doc.AddElement(new Level { Name = "Ground", Elevation = 0 });
            var upper = _doc.AddElement(new Level { Name = "Upper", Elevation = 10 });
            var room = _doc.AddElement(new Autodesk.Revit.DB.Architecture.Room { LevelId = ground.Id, UpperLimit = upper, BaseOffset = 1 });

            // The upper limit at 10, minus Ground at 0 plus the base offset of 1, gives 10 - 1 =
            // 9.
            Assert.Equal(9, SpatialElementUtils.CalculateRoomHeigth(room), 9);
        }

        [Fact]
        public void A_door_lies_in_the_room_on_its_to_side()
        {
            var hall = _doc.AddElement(new Autodesk.Revit.DB.Architecture.Room { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(10, 10, 3) } });
            // The from point (-5, 5, 1) lies outside the hall's box and the to point (5, 5, 1)
            // inside it, so the hall is the door's room.
            var door = _doc.AddElement(new FamilyInstance { SpatialElementFromToCalculationPoints = new List<XYZ> { new XYZ(-5, 5, 1), new XYZ(5, 5, 1) } });

            Assert.Same(hall, door.GetWindowDoorRoom());
        }

        [Fact]
        public void A_space_at_the_point_is_taken_unless_a_room_comes_first()
        {
            var box = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(10, 10, 3) };
            var room = _doc.AddElement(new Autodesk.Revit.DB.Architecture.Room { BoundingBox = box });
            var space = _doc.AddElement(new Autodesk.Revit.DB.Mechanical.Space { BoundingBox = box });
            var spaceOnly = new Document();
            var lone = spaceOnly.AddElement(new Autodesk.Revit.DB.Mechanical.Space { BoundingBox = box });

            // The point lies in both the room and the space: with false the space is returned,
            // with true the room, and in a document with only a space, true still returns that
            // space.
            Assert.Same(space, SpatialElementUtils.GetSpatialElementAtPoint(_doc, new XYZ(5, 5, 1), false));
            Assert.Same(room, SpatialElementUtils.GetSpatialElementAtPoint(_doc, new XYZ(5, 5, 1), true));
            Assert.Same(lone, SpatialElementUtils.GetSpatialElementAtPoint(spaceOnly, new XYZ(5, 5, 1), true));
        }
    }
}
