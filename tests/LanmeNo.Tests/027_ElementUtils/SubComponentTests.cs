/*
 * Checks that IsSubcomponent is false for an instance with no SuperComponent and true for an
 * instance whose SuperComponent is set to another instance.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    public class SubComponentTests
    {
        private readonly Document _doc = new Document();

        [Fact]
        public void Only_a_nested_instance_is_a_subcomponent()
        {
            var top = _doc.AddElement(new FamilyInstance());
            var nested = _doc.AddElement(new FamilyInstance { SuperComponent = top });

            Assert.False(SubComponentsUtils.IsSubcomponent(top));
            Assert.True(SubComponentsUtils.IsSubcomponent(nested));
        }
    }
}
