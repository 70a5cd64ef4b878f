// Stands in for Revit's Autodesk.Revit.DB.Structure.AnalyticalToPhysicalAssociationManager: pairs physical and analytical elements of a document.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalToPhysicalAssociationManager
    {
        private static readonly ConditionalWeakTable<Document, AnalyticalToPhysicalAssociationManager> Managers = new ConditionalWeakTable<Document, AnalyticalToPhysicalAssociationManager>();
        private readonly Dictionary<ElementId, ElementId> _pairs = new Dictionary<ElementId, ElementId>();

        public static AnalyticalToPhysicalAssociationManager GetAnalyticalToPhysicalAssociationManager(Document document) => Managers.GetValue(document, d => new AnalyticalToPhysicalAssociationManager());

        /// <summary>
        /// In this stub any two ids are stored, without Revit's checks that they name an analytical
        /// and a physical element.
        /// </summary>
        public void AddAssociation(ElementId analyticalElementId, ElementId physicalElementId)
        {
            _pairs[analyticalElementId] = physicalElementId;
            _pairs[physicalElementId] = analyticalElementId;
        }

        public ElementId GetAssociatedElementId(ElementId elementId) => _pairs.TryGetValue(elementId, out ElementId id) ? id : ElementId.InvalidElementId;
    }
}
