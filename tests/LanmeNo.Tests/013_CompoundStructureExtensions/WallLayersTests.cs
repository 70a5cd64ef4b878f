/*
 * Tests reading the compound layers of a wall: each layer's centre line offset from the wall line,
 * its core and exterior flags, the core width and material, and core validation. NewWall builds a
 * three-layer type, places a wall of it on a 10 ft line along X, and the tests read it back
 * through HostObjectProfileUtilities and WallCoreInfoUtils.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.CompoundStructureExtensions.WallInfo;
using Xunit;

namespace LanmeNo.Tests.CompoundStructureExtensions
{
    // The frame exports set HostObjectProfileUtilities.IsFramingTool while they read layers, so these run apart from them.
    [Collection("Core saw type")]
    public class WallLayersTests
    {
        private readonly Document _doc = new Document();
        /// <summary>
        /// The core layer's material, replaced on each NewWall call.
        /// </summary>
        private Material _core;

        /// <summary>
        /// Exterior finish 0.1, structure 0.5 (the core), interior finish 0.2; the wall runs along
        /// X from the origin, so its exterior side is +Y.
        /// </summary>
        private Wall NewWall(params MaterialFunctionAssignment[] functions)
        {
            _core = _doc.AddElement(new Material { Name = "Timber" });
            var widths = new[] { 0.1, 0.5, 0.2 };
            // Only the middle layer gets a material, and the finishes use InvalidElementId, so the
            // core info lists Timber alone.
            var layers = Enumerable.Range(0, 3)
                .Select(i => new CompoundStructureLayer(widths[i], functions[i], i == 1 ? _core.Id : ElementId.InvalidElementId)).ToList();
            var cs = CompoundStructure.CreateSimpleCompoundStructure(layers);
            // One shell layer on each side leaves layer 1 as the only layer inside the core
            // boundary, and it is also the structural material layer.
            cs.SetNumberOfShellLayers(ShellLayerType.Exterior, 1);
            cs.SetNumberOfShellLayers(ShellLayerType.Interior, 1);
            cs.StructuralMaterialIndex = 1;
            var type = _doc.AddElement(new WallType());
            type.SetCompoundStructure(cs);
            return Wall.Create(_doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), type.Id, ElementId.InvalidElementId, 3, 0, false, false);
        }

        private Wall NewWall() =>
            NewWall(MaterialFunctionAssignment.Finish1, MaterialFunctionAssignment.Structure, MaterialFunctionAssignment.Finish2);

        [Fact]
        public void Wall_layers_get_their_centre_lines_and_core_flags()
        {
            var layers = HostObjectProfileUtilities.GetAllLayers(NewWall());

            // The layers total 0.8 and sit centred on the wall line, so the exterior face is at
            // +0.4. Centres are 0.4-0.05=0.35, 0.3-0.25=0.05 and -0.2-0.1=-0.3. Rounding to 9
            // places absorbs floating-point error.
            Assert.Equal(new[] { 0.35, 0.05, -0.3 }, layers.Select(l => System.Math.Round(l.CenterCurve.GetEndPoint(0).Y, 9)));
            Assert.Equal(new[] { false, true, false }, layers.Select(l => l.IsInCoreBoundary));
            // The core layer counts as exterior from core along with the exterior finish. Only the
            // interior finish is false.
            Assert.Equal(new[] { true, true, false }, layers.Select(l => l.IsExteriorFromCore));
            Assert.Equal(new[] { 0, 1, 2 }, layers.Select(l => l.LayerIndex));
        }

        [Fact]
        public void Core_info_gives_the_core_line_widths_and_material()
        {
            var info = WallCoreInfoUtils.Get(NewWall());

            // The core is layer 1 at 0.5 of the 0.8 total, and the core centre line lies at the
            // core layer's centre, Y 0.05.
            Assert.Equal(0.5, info.CoreWidth, 9);
            Assert.Equal(0.8, info.TotalLayerWidth, 9);
            Assert.Equal(new[] { "Timber" }, info.Materials);
            Assert.Equal(0.05, info.CenterLine.GetEndPoint(1).Y, 9);
        }

        [Fact]
        public void Core_layer_is_the_single_structure_layer_in_the_core()
        {
            var wall = NewWall();

            Assert.Equal(1, HostObjectProfileUtilities.GetCoreLayer(wall).LayerIndex);
            // The out message is discarded here, because only the pass result matters for a valid
            // wall.
            Assert.True(HostObjectProfileUtilities.ValidateCoreLayers(wall, out _));
        }

        [Fact]
        public void Core_validation_names_what_is_wrong()
        {
            // Substrate replaces Structure in the middle, so the core boundary holds no structure
            // layer.
            var noStructure = NewWall(MaterialFunctionAssignment.Finish1, MaterialFunctionAssignment.Substrate, MaterialFunctionAssignment.Finish2);

            Assert.False(HostObjectProfileUtilities.ValidateCoreLayers(noStructure, out string message));
            Assert.Equal("No structure layer found in core boundary of wall.", message);
            Assert.Null(HostObjectProfileUtilities.GetCoreLayer(noStructure));
            // With takeAnyIfNoneFound the only layer in the core, index 1, comes back instead of
            // null.
            Assert.Equal(1, HostObjectProfileUtilities.GetCoreLayer(noStructure, takeAnyIfNoneFound: true).LayerIndex);
        }

        [Fact]
        public void Type_layers_count_widths_from_the_exterior()
        {
            // Read from the wall type, so layers have no placement and their CenterCurve is null.
            var layers = HostObjectProfileUtilities.GetAllLayers(NewWall().WallType);

            // Each value is the summed width of the layers before it: 0, then 0.1, then
            // 0.1+0.5=0.6.
            Assert.Equal(new[] { 0.0, 0.1, 0.6 }, layers.Select(l => System.Math.Round(l.DistanceFromExternalToCenter, 9)));
            Assert.All(layers, l => Assert.Null(l.CenterCurve));
        }

        [Fact]
        public void Layer_faces_lie_half_a_width_either_side_of_a_straight_centre_line()
        {
            var core = HostObjectProfileUtilities.GetAllLayers(NewWall())[1];

            // The core centre is at 0.05 with half width 0.25. Passing +Y as the exterior
            // direction gives the exterior face at 0.3 and the interior face at -0.2.
            Assert.Equal(0.3, core.GetExteriorCurve(XYZ.BasisY).GetEndPoint(0).Y, 9);
            Assert.Equal(-0.2, core.GetInteriorCurve(XYZ.BasisY).GetEndPoint(0).Y, 9);
        }
    }
}
