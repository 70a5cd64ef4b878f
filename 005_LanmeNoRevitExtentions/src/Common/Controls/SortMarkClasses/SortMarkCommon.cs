/*
 * Helpers for the sort mark tools. One reads a category from the current selection, two overloads
 * collect every non-type instance of a category from a document, and one registers a single text
 * shared parameter for every category that accepts bound parameters. The methods share no state
 * and can be called in any order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Utilities;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class SortMarkCommon
    {
        public static Autodesk.Revit.DB.Category GetCategoryFromSelectedElement(UIDocument doc)
        {
            // Stays null when nothing is selected or no selected element has a category. The last
            // element with a category wins, so selecting A then B returns B's category.
            Autodesk.Revit.DB.Category toReturn = null;
            foreach (Element e in SelectionUtils.GetSelectionElements(doc))
            {
                try
                {
                    if (e != null && e.Category != null)
                    {
                        toReturn = e.Category;
                    }
                }
                catch
                {
                    // An element whose category cannot be read is skipped, and the scan goes on.
                    continue;
                }

            }

            return toReturn;
        }

        public static List<Element> GetElementsByCategory(Document doc, Autodesk.Revit.DB.Category category)
        {
            return new FilteredElementCollector(doc).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements() as List<Element>;

        }
        public static List<Element> GetElementsByCategory(Document doc, BuiltInCategory category)
        {
            return new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().ToElements() as List<Element>;
        }

        public static void CreateSharedParameters(SMConfig config, UIApplication app) 
        {
            // get document categoriesset
            var rvCatAll = app.ActiveUIDocument.Document.Settings.Categories;

            var finalCategories = new CategorySet();
            // Every BuiltInCategory value is tried against the document's categories. Values that
            // throw or resolve to null are skipped, so the set holds only resolvable categories
            // that allow bound parameters.
            foreach (BuiltInCategory bic in System.Enum.GetValues(typeof(BuiltInCategory)))
            {
                try
                {
                    if (rvCatAll[bic] is Autodesk.Revit.DB.Category c && c.AllowsBoundParameters)
                        finalCategories.Insert(c);
                }
                catch
                {
                }
            }

            var scList = new Dictionary<string, SharedParameters.Definition>
            {
                [SMConfig.ElementDataParameterName] = new SharedParameters.Definition(SMConfig.ElementDataParameterName, SpecTypeId.String.Text, finalCategories, GroupTypeId.IdentityData, false, false)
            };

            SharedParameters.CreateSharedParametersNew(app.ActiveUIDocument.Document, "T4R_SharedParameters.txt", SortMarkGlobalParameters.SortMarkSharedParameterGroup, scList, false, true);
        }
    }
}
