/*
 * Builds an assembly around one structural framing member and can store a serialized
 * FrameAssemblyInfo on it in an extensible-storage entity. The test then checks which elements the
 * assembly selection filters accept. FramingAssemblySelectionFilter accepts assemblies with that
 * data. Built with true, it also accepts members of such assemblies.
 * FramedPartAssemblySelectionFilter also tells the stored assembly types apart.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// Picking framing assemblies by the frame data stored on them, as the assembly commands do.
    /// The data is stored as FrameAssemblyInfoExtensions.Perist stores it; Perist itself serializes
    /// through a helper that names WinForms, which doesn't load here.
    /// </summary>
    public class AssemblySelectionFilterTests
    {
        /// <summary>
        /// Every call makes its own document. A null type leaves the assembly with no entity, which
        /// gives a plain assembly. The document is returned so a test can add more elements to it.
        /// </summary>
        private static (Document doc, AssemblyInstance assembly, Element member) Assembly(FrameAssemblyType? storedType)
        {
            var doc = new Document();
            var member = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });
            var assembly = AssemblyInstance.Create(doc, new[] { member.Id }, member.Category.Id);
            if (storedType != null)
            {
                // The schema is fetched or created first, so the entity is built on the same
                // schema the filters read.
                var schema = FrameAssemblyPeristance.GetOrCreateSchema();
                var entity = new Entity(schema);
                var info = new FrameAssemblyInfo { FrameAssemblyType = storedType.Value };
                // The field is a string-to-string map whose "Info" entry holds the XML of the
                // info. Revit map fields are set through IDictionary, hence the cast.
                entity.Set(schema.GetField(FrameAssemblyPeristance.FieldName),
                    (IDictionary<string, string>)new Dictionary<string, string> { ["Info"] = LanmeNo.Utilities.SerializationUtils.Serializer.SerializeXml(info) });
                assembly.SetEntity(entity);
            }
            return (doc, assembly, member);
        }

        [Fact]
        public void OnlyAssembliesCarryingFrameDataArePicked()
        {
            var framed = Assembly(FrameAssemblyType.Frame);
            var plain = Assembly(null);
            var filter = new FramingAssemblySelectionFilter(false);

            Assert.True(filter.AllowElement(framed.assembly));
            Assert.False(filter.AllowElement(plain.assembly));
            // A member is not an assembly, so a filter built with false rejects it even when its
            // assembly is framed.
            Assert.False(filter.AllowElement(framed.member));
        }

        [Fact]
        public void MembersArePickedThroughTheirAssemblyWhenNestedElementsAreAllowed()
        {
            var framed = Assembly(FrameAssemblyType.Frame);
            var plain = Assembly(null);
            var filter = new FramingAssemblySelectionFilter(true);

            Assert.True(filter.AllowElement(framed.member));
            // A member is accepted only through an assembly that carries frame data.
            Assert.False(filter.AllowElement(plain.member));
            // A new instance that belongs to no assembly is rejected even when nested elements are
            // allowed.
            Assert.False(filter.AllowElement(framed.doc.AddElement(new FamilyInstance())));
        }

        [Fact]
        public void FramedPartFilterReadsTheStoredAssemblyType()
        {
            var filter = new FramedPartAssemblySelectionFilter();

            // Each call builds a fresh document, so the four checks share no elements.
            Assert.True(filter.AllowElement(Assembly(FrameAssemblyType.FramedPart).assembly));
            Assert.False(filter.AllowElement(Assembly(FrameAssemblyType.Frame).assembly));
            Assert.False(filter.AllowElement(Assembly(null).assembly));
            // The member of a FramedPart assembly is rejected, since this filter accepts the
            // assembly itself.
            Assert.False(filter.AllowElement(Assembly(FrameAssemblyType.FramedPart).member));
        }
    }
}
