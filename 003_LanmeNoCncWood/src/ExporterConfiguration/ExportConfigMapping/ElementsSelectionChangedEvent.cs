/*
 * Declares the Prism event that carries the Revit elements selected in the mapping lists.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using System.Collections.Generic;

namespace LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping
{
    public class ElementsSelectionChangedEvent : PubSubEvent<IEnumerable<Element>>
    {
    }
}
