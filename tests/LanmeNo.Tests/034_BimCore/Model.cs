/*
 * Helpers that fill a test Document with elements for the other test classes, which import them
 * through a using static directive. Add creates a categorised element. Param attaches a parameter
 * to an element and optionally sets its first value. Instance creates a family, a symbol of that
 * family and an instance that points at the symbol.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Tests.BimCore
{
    /// <summary>Builds stand-in elements with categories, types and parameters.</summary>
    internal static class Model
    {
        public static Element Add(Document doc, BuiltInCategory category, string name = "")
        {
            var e = doc.AddElement(new Element { Name = name });
            e.Category = Category.GetCategory(doc, category);
            return e;
        }

        public static Parameter Param(Element e, string name, StorageType storage, object value = null,
            BuiltInParameter bip = BuiltInParameter.INVALID, ForgeTypeId spec = null, System.Guid? shared = null)
        {
            // When no spec is passed, one is derived from the storage type through Spec, so
            // callers only need a spec for cases such as Yes/No integers.
            var p = e.AddParameter(new Parameter(new InternalDefinition(name, spec ?? Spec(storage), bip) { SharedGuid = shared }, storage));
            // Only string, double, int and ElementId values are written; a null value or any other
            // type leaves the parameter unset.
            switch (value)
            {
                case string s: p.Set(s); break;
                case double d: p.Set(d); break;
                case int i: p.Set(i); break;
                case ElementId id: p.Set(id); break;
            }
            return p;
        }

        /// <summary>
        /// ElementId and any other storage type get a null spec.
        /// </summary>
        private static ForgeTypeId Spec(StorageType storage) => storage switch
        {
            StorageType.Double => SpecTypeId.Length,
            StorageType.Integer => SpecTypeId.Int.Integer,
            StorageType.String => SpecTypeId.String.Text,
            _ => null,
        };

        /// <summary>A family instance of a new symbol (with its family) in the given category.</summary>
        public static FamilyInstance Instance(Document doc, BuiltInCategory category, string familyName = "F")
        {
            var family = doc.AddElement(new Family { Name = familyName });
            // Every symbol made here is named "T"; only the instance receives the requested
            // category.
            var symbol = doc.AddElement(new FamilySymbol { Family = family, Name = "T" });
            var fi = doc.AddElement(new FamilyInstance());
            fi.Category = Category.GetCategory(doc, category);
            fi.Symbol = symbol;
            return fi;
        }
    }
}
