/*
 * The parameters a coping pass records to set again afterwards.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.SortAndCope.Utilities
{
    public class ParameterInfoList
    {
        public List<ParameterInfo> Parameters { get; } = new List<ParameterInfo>();

        /// <summary>Records the parameter; one without a name (the element has none such) is not recorded.</summary>
        public void AddParameter(Element element, string parameterName, double value)
        {
            if (element != null && !string.IsNullOrEmpty(parameterName))
            {
                Parameters.Add(new ParameterInfo(element, parameterName, value));
            }
        }
    }
}
