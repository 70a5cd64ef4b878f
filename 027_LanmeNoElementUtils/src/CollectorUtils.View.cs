/*
 * The elements a view shows (for a schedule, the elements it lists).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>The view's elements, element types left out; empty for no view.</summary>
        public static List<Element> GetElementsOfView(View view) =>
            view == null ? new List<Element>() : new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType().ToElements().ToList();
    }
}
