/*
 * Groups an inserted element with its related and host elements and the connectors gathered for
 * it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses
{
    public class InsertedElementDataItem
    {
        public Element RelatedElement;
        public Element InsertedElement;
        public Element HostElement;

        public List<Connector> Connectors;
    }
}
