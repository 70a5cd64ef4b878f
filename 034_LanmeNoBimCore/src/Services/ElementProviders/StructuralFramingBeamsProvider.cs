/*
 * Provides the document's structural framing family instances (beams, rafters, joists ...).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// Stateless; one instance serves any document.
    /// </summary>
    public class StructuralFramingBeamsProvider : IValueProvider<Document, List<Element>>
    {
        /// <summary>
        /// Requiring FamilyInstance already leaves out framing types, so no type filter step is
        /// needed; each call collects anew.
        /// </summary>
        public List<Element> Provide(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming).ToList();
    }
}
