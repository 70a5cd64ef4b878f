/*
 * An element offered in a list of types (a family symbol, a connection type, or none), with its id
 * and the name the list shows. "None" has no element and the invalid id.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class ElementAndIdAndName
    {
        public ElementAndIdAndName(Element elem, ElementId id, string name)
        {
            Elem = elem;
            Id = id;
            Name = name;
        }

        public Element Elem { get; }

        public ElementId Id { get; }

        public string Name { get; }
    }
}
