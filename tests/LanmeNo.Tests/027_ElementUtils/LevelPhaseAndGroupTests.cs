/*
 * Tests how the element helpers find an element's level and phase, collect the members of a set of
 * groups, and how a category selection filter treats a wall. Each test adds its elements and
 * parameters to its own document. The Add helper can give a parameter a built-in identity so that
 * helpers looking up a BuiltInParameter can find it.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    public class LevelPhaseAndGroupTests
    {
        private readonly Document _doc = new Document();

        /// <summary>
        /// Builds an internal definition with no spec; bip is INVALID unless a test needs the
        /// built-in identity.
        /// </summary>
        private static Parameter Add(Element element, string name, StorageType storageType, BuiltInParameter bip = BuiltInParameter.INVALID) =>
            element.AddParameter(new Parameter(new InternalDefinition(name, null, bip), storageType));

        [Fact]
        public void An_instance_on_a_level_work_plane_is_on_that_level()
        {
            _doc.AddElement(new Level { Name = "Level 1", Category = Category.GetCategory(_doc, BuiltInCategory.OST_Levels) });
            // A second level at elevation 3 means the result must come from the work plane text,
            // not from the first level found.
            var upper = _doc.AddElement(new Level { Name = "Level 2", Elevation = 3, Category = Category.GetCategory(_doc, BuiltInCategory.OST_Levels) });
            var instance = _doc.AddElement(new FamilyInstance());
            // The work plane reads "Level : Level 2", and GetLevel is expected to return the level
            // whose name follows the colon.
            Add(instance, "Work Plane", StorageType.String, BuiltInParameter.FAMILY_WORK_PLANE).Set("Level : Level 2");

            Assert.Same(upper, instance.GetLevel());
        }

        [Fact]
        public void A_phase_named_only_by_the_phase_parameter_is_found()
        {
            var phase = _doc.AddElement(new Phase { Name = "New Construction" });
            var view = _doc.AddElement(new ViewPlan());
            // The view and the instance each have a "Phase" parameter with no built-in identity;
            // GetPhase must find the phase through either one.
            Add(view, "Phase", StorageType.ElementId).Set(phase.Id);
            var instance = _doc.AddElement(new FamilyInstance());
            Add(instance, "Phase", StorageType.ElementId).Set(phase.Id);

            Assert.Same(phase, PhaseUtils.GetPhase(view));
            Assert.Same(phase, PhaseUtils.GetPhase(instance));
        }

        [Fact]
        public void An_empty_group_leaves_the_members_of_the_other_groups()
        {
            // The empty group is inserted first, yet the result still holds the other group's
            // beam, so an empty group neither adds elements nor stops the walk.
            var empty = _doc.AddElement(new Group());
            var full = _doc.AddElement(new Group());
            var beam = _doc.AddElement(new FamilyInstance());
            full.AddMember(beam);
            var groups = new GroupSet();
            groups.Insert(empty);
            groups.Insert(full);

            Assert.Equal(new[] { beam }, groups.GetGroupsElements());
        }

        [Fact]
        public void A_filter_for_instances_refuses_a_wall_its_extra_check_allows()
        {
            // The filter takes the walls category, a true flag and an extra check that accepts
            // every element; the wall is still refused.
            var filter = new SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Walls }, true, element => true);
            var wall = _doc.AddElement(new Wall { Category = Category.GetCategory(_doc, BuiltInCategory.OST_Walls) });

            Assert.False(filter.AllowElement(wall));
        }
    }
}
