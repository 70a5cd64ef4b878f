/*
 * A parameter of an element recorded by name with the value it had, so that it can be set again
 * after a coping pass.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.SortAndCope.Utilities
{
    public class ParameterInfo
    {
        public ParameterInfo(Element element, string parameterName, double value)
        {
            Element = element;
            ParameterName = parameterName;
            Value = value;
        }

        public Element Element { get; }

        public string ParameterName { get; }

        public double Value { get; }
    }
}
