/*
 * Provides no elements.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// Ignores the document and returns a new empty list on each call, so callers can add to it.
    /// </summary>
    public class ElementsProviderEmpty : IValueProvider<Document, List<Element>>
    {
        public List<Element> Provide(Document doc) => new List<Element>();
    }
}
