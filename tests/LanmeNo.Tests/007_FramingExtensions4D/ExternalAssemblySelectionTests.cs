using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// Turning an outside assembly into a smart assembly: only assemblies that are neither smart nor
    /// framing assemblies can be picked, and a smart assembly is one carrying the info stored when it
    /// was created.
    /// </summary>
    public class ExternalAssemblySelectionTests
    {
        private static (AssemblyInstance assembly, Element member) Assembly(Document doc, bool smart)
        {
            var member = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });
            var assembly = AssemblyInstance.Create(doc, new[] { member.Id }, member.Category.Id);
            if (smart)
            {
                new AssemblyInfo { AssemblyName = "A1", ConfigurationName = "Walls" }.Persist(assembly);
            }
            return (assembly, member);
        }

        [Fact]
        public void OnlyOutsideAssembliesArePickedForConversion()
        {
            var doc = new Document();
            var outside = Assembly(doc, false);
            var smart = Assembly(doc, true);
            var filter = new NotZaltezaAssemblySelectionFilter();

            Assert.True(filter.AllowElement(outside.assembly));
            Assert.False(filter.AllowElement(smart.assembly));
            Assert.False(filter.AllowElement(outside.member));
        }
    }
}
