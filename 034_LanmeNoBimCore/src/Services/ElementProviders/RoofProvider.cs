/*
 * Provides the document's roofs (not roof types).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// Stateless, so one instance can serve any number of documents.
    /// </summary>
    public class RoofProvider : IValueProvider<Document, List<Element>>
    {
        /// <summary>
        /// Each call collects anew; with no roofs the list is empty, not null.
        /// </summary>
        public List<Element> Provide(Document doc) =>
            new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Roofs).WhereElementIsNotElementType().ToList();
    }
}
