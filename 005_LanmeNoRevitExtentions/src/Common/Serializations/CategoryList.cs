using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Serializations
{
    /// <summary>
    /// The categories elements can be inserted for, as the library's CategoryList.xml lists them.
    /// </summary>
    public class CategoryList
    {
        public List<BuiltInCategory> Categories = new List<BuiltInCategory>();
    }
}
