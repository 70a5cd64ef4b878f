/*
 * The template project, where the smart details look for a detail or connection type the project
 * lacks: FindElementInTemplateDocumentAndLoadFamily finds the type in the template document and
 * loads its family into the project in a transaction of its own, which it keeps only when the
 * type was loaded. Null when there is no template document or the type is not in it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class TemplateProjectInstance
    {
        public Element FindElementInTemplateDocumentAndLoadFamily(Document doc, string uid, string familyName, string typeName, IEnumerable<BuiltInCategory> validCategories)
        {
            try
            {
                Document template = SheetTemplateDecorator.GetTemplateDocument(doc);
                if (template == null)
                    return null;

                using (var transaction = new Transaction(doc, "Load family from the template project"))
                {
                    transaction.Start();
                    Element element = new TypesFromOtherDocumentProvider(template, transaction)
                        .CopyTypeFamilyToCurrentDocument(doc, uid, familyName, typeName, validCategories);
                    if (element != null)
                        transaction.Commit();
                    else
                        transaction.RollBack();
                    return element;
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
