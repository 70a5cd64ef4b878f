/*
 * Checks the private IsInternalSheathing on two core layers of a wall, calling it through
 * reflection with a null document. The first listed layer must come out external and the second
 * internal.
 */
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// The core layers of a wall are shared between its two sides: the outer half counts as external
    /// sheathing, the inner half as internal.
    /// </summary>
    public class CoreLayerSideTests
    {
        /// <summary>
        /// The parameter types are given so GetMethod picks the overload taking (layer, list,
        /// Document). A changed signature makes GetMethod return null and Invoke throw.
        /// </summary>
        private static bool IsInternal(CompoundStructureLayerInfo layer, List<CompoundStructureLayerInfo> all) =>
            (bool)typeof(SheathingPartManagerBase)
                .GetMethod("IsInternalSheathing", BindingFlags.Static | BindingFlags.NonPublic, null,
                    new[] { typeof(CompoundStructureLayerInfo), typeof(List<CompoundStructureLayerInfo>), typeof(Document) }, null)
                .Invoke(null, new object[] { layer, all, null });

        [Fact]
        public void Of_two_core_layers_the_outer_is_external_and_the_inner_internal()
        {
            // The two layers share the 0.5 and both flags, but differ in width, function, material
            // id and the fourth value.
            var outer = new CompoundStructureLayerInfo(new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, new ElementId(1)), null, 0.5, 0.025, true, false);
            var inner = new CompoundStructureLayerInfo(new CompoundStructureLayer(0.45, MaterialFunctionAssignment.Structure, new ElementId(2)), null, 0.5, 0.275, true, false);
            var all = new List<CompoundStructureLayerInfo> { outer, inner };

            // The outer layer is the first in the list, and that order decides which of the two
            // counts as external.
            Assert.False(IsInternal(outer, all));
            Assert.True(IsInternal(inner, all));
        }
    }
}
