/*
 * The dialog that picks which parameter values of the replaced elements are carried over to the
 * new type: the parameter selection dialog over the elements' parameters, those the new type also
 * has (by name) listed as its common ones.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.BIDGUI.Forms
{
    public class SelectParametersAndMappingForm : SelectElementsForm
    {
        public SelectParametersAndMappingForm(List<ParameterInfo> elementParameters, List<ParameterInfo> symbolParameters)
            : base(elementParameters, elementParameters.Where(p => symbolParameters.Any(s => s.Name == p.Name)).ToList(), new List<ParameterInfo>())
        {
        }
    }
}
