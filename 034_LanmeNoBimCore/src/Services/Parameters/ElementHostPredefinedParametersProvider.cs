/*
 * Implements the predefined parameter provider contract with an iterator that yields exactly one
 * entry, a null reference.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using LanmeNo.BimCore.Models.Parameters;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class ElementHostPredefinedParametersProvider : IPredefinedParametersProvider
    {
        public IEnumerable<IParamInfo> Provide()
        {
            yield return null;
        }
    }
}
