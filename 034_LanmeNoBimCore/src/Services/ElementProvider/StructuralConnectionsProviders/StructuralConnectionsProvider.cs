/*
 * Provides the document's structural connection family instances (hangers, brackets ...).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProvider.StructuralConnectionsProviders
{
    /// <summary>
    /// Runs a new collector on each call; elements of the structural connections category that are
    /// not FamilyInstance are left out.
    /// </summary>
    public class StructuralConnectionsProvider : IValueProvider<Document, List<Element>>
    {
        public List<Element> Provide(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructConnections).ToList();
    }
}
