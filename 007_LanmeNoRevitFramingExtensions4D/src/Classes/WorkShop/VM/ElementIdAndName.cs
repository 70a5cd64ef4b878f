using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>An element offered in a list (a dimension type, or the default entry), by its id and the name the list shows.</summary>
    public class ElementIdAndName
    {
        public ElementIdAndName(Element element) : this(element.Id, element.Name)
        {
        }

        public ElementIdAndName(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public ElementId Id { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
