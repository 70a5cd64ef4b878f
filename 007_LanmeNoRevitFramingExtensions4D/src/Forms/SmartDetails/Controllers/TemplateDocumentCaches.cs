/*
 * The element types of a template document, one cache a document: CheckElementInDocument finds a
 * type by its unique id, or else by its family and type name (also with the two swapped, in case
 * they were given the other way round). The names are read from the document on first use.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class TemplateDocumentCaches
    {
        private static readonly ConditionalWeakTable<Document, TemplateDocumentCaches> Caches = new ConditionalWeakTable<Document, TemplateDocumentCaches>();

        private Dictionary<string, Element> _typesByFamilyAndTypeName;

        public static TemplateDocumentCaches Get(Document document)
        {
            return Caches.GetValue(document, d => new TemplateDocumentCaches());
        }

        public Element CheckElementInDocument(Document document, string uid, string familyName, string typeName)
        {
            if (document == null)
                return null;
            if (CollectorUtils.GetElement(document, uid) is ElementType byId)
                return byId;

            if (_typesByFamilyAndTypeName == null)
            {
                _typesByFamilyAndTypeName = new Dictionary<string, Element>();
                foreach (Element element in new FilteredElementCollector(document).WhereElementIsElementType())
                {
                    if (element is ElementType type)
                        _typesByFamilyAndTypeName[Key(type.FamilyName, type.Name)] = type;
                }
            }

            return _typesByFamilyAndTypeName.TryGetValue(Key(familyName, typeName), out var found) ? found
                : _typesByFamilyAndTypeName.TryGetValue(Key(typeName, familyName), out found) ? found
                : null;
        }

        private static string Key(string familyName, string typeName) => familyName + "\n" + typeName;
    }
}
