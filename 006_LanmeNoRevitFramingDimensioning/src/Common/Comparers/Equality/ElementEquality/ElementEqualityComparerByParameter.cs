/*
 * Compares elements by the value of one named parameter, read through GetParameterValue, with each
 * element keyed by its numeric id.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;


namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparerByParameter : CachedByValueEqualityComparer<Element, object>
    {
        /// <summary>
        /// Public and writable, so reassigning it changes the value GetValue reads for every later
        /// comparison.
        /// </summary>
        public string _parameterName;

        public ElementEqualityComparerByParameter(string parameterName)
        {
            _parameterName = parameterName;
        }

        protected override object GetId(Element item)
        {
            return item.Id.IntOrLong();
        }

        protected override object GetValue(Element element)
        {
            return element.GetParameterValue(_parameterName);
        }
    }
}
