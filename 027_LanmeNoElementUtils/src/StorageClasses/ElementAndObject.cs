/*
 * A mutable pair that ties a Revit element to a value of any type; the parameterless constructor
 * leaves both public fields null.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class ElementAndObject
    {
        public Element Element;
        public object Value;

        public ElementAndObject()
        {
            
        }

        public ElementAndObject(Element element, object value)
        {
            Element = element;
            Value = value;
        }
    }
}
