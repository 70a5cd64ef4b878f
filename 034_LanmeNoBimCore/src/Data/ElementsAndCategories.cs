/*
 * What a BIM tree starts with: the categories it shows, the elements given to it (when it starts
 * from a selection) and the categories the user may choose from.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;

namespace LanmeNo.BimCore.Data
{
    public class ElementsAndCategories
    {
        public IEnumerable<BuiltInCategory> Categories { get; set; }
        public IEnumerable<IBimElement> Elements { get; set; }
        public IEnumerable<Category> AvailableCategories { get; set; }
    }
}
