/*
 * Holds an element together with a list of parameter entries, where each entry carries a
 * Parameter, its name and a value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class ParameterAndValue
    {
        public Parameter Param {  get; set; }
        public string ParamName { get; set; }
        public object Value {  get; set; }

        public ParameterAndValue()
        {

        }
    }
    public class ElementAndParameters
    {
        public Element Element;
        public List<ParameterAndValue> Parameters;

        /// <summary>
        /// Leaves both fields null, whereas the single-element constructor starts with an empty
        /// list that is not null.
        /// </summary>
        public ElementAndParameters()
        {

        }

        public ElementAndParameters(Element element)
        {
            Element = element;
            Parameters = new List<ParameterAndValue>();
        }

        public ElementAndParameters(Element element,List<ParameterAndValue> elementParametersWithValues)
        {
            Element = element;
            // The given list is stored by reference, so later changes the caller makes to it show
            // up here.
            Parameters = elementParametersWithValues;
        }
    }
}
