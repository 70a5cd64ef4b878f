// Stands in for Revit's Autodesk.Revit.DB.Subelement: a part of an element that can be referenced on its own.
namespace Autodesk.Revit.DB
{
    public class Subelement
    {
        private readonly Reference _reference;

        public Subelement(Element element, Reference reference)
        {
            Element = element;
            _reference = reference;
        }

        public Element Element { get; }

        public Reference GetReference() => _reference;
    }
}
