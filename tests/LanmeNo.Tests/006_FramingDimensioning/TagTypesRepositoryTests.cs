/*
 * Checks that the tag types repository, reading the document through a provider, returns the very
 * family symbol in the rebar tag category whose unique id it is given.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using Xunit;

namespace LanmeNo.Tests.FramingDimensioning
{
    public class TagTypesRepositoryTests
    {
        [Fact]
        public void GetTagTypeReturnsTheRebarTagTypeOfTheId()
        {
            var doc = new Document();
            var tagType = doc.AddElement(new FamilySymbol
            {
                Name = "Bar",
                Family = doc.AddElement(new Family { Name = "Rebar Tag" }),
                Category = Category.GetCategory(doc, BuiltInCategory.OST_RebarTags),
            });

            var repository = new TagTypesRepository(new QuickProvider<Document>(doc));

            // Same requires the identical object, not an equal copy.
            Assert.Same(tagType, repository.GetTagType(tagType.UniqueId));
        }
    }
}
