using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common.Forms;

namespace LanmeNo.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>
    /// The category choice of the U-value dialog, offering only the given categories (all when
    /// none are given). With a predefined category nothing is asked: the elements are that
    /// category's types in the document.
    /// </summary>
    public class SelectCategoryInh : SelectCategoryModify2
    {
        public SelectCategoryInh(UIApplication uiApp, HashSet<long> categoryIds = null) : base(uiApp)
        {
            CategoryIds = categoryIds;
        }

        public BuiltInCategory? PredefinedCategory { get; set; }

        public override void GetAllCategories()
        {
            if (PredefinedCategory == null)
            {
                base.GetAllCategories();
                return;
            }

            Elements = new FilteredElementCollector(_dbDocument)
                .OfCategory(PredefinedCategory.Value)
                .WhereElementIsElementType()
                .ToElements()
                .ToList();
        }
    }
}
