using System.Collections.Generic;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common.Forms;

namespace LanmeNo.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>
    /// The category choice of the U-value dialog, offering only the given categories (all when
    /// none are given).
    /// </summary>
    public class SelectCategoryInh : SelectCategoryModify2
    {
        public SelectCategoryInh(UIApplication uiApp, HashSet<long> categoryIds = null) : base(uiApp)
        {
            CategoryIds = categoryIds;
        }
    }
}
