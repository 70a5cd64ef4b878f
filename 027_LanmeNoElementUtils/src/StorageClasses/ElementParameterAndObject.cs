/*
 * A mutable triple that links an element, one of its parameters and a value for that parameter;
 * the parameterless constructor leaves all three fields null.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class ElementParameterAndObject
    {
        public Element Element;
        public Parameter Param;
        public object Value;

        public ElementParameterAndObject() { }

        public ElementParameterAndObject(Element element, Parameter param, object value)
        {
            Element = element;
            Param = param;
            Value = value;
        }
    }
}
