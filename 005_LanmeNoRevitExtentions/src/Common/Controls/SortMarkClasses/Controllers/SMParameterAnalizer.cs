using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>Finds what the elements to sort can be sorted and marked by.</summary>
    public static class SMParameterAnalizer
    {
        /// <summary>
        /// Every parameter the elements or their types have, each once, and those the configuration
        /// names that none has (marked as not existing).
        /// </summary>
        public static SMParameters CollectParameters(SMConfig config, List<Element> elements)
        {
            SMParameters parameters = new SMParameters();
            IEnumerable<Element> owners = elements.Concat(elements.Select(e => e.Document?.GetElement(e.GetTypeId())).Where(t => t != null));
            foreach (string name in owners.SelectMany(e => e.GetOrderedParameters()).Select(p => p.Definition?.Name).Where(n => !string.IsNullOrEmpty(n)).Distinct())
            {
                parameters.Add(new SMParameter(name, true));
            }
            foreach (SMParameterId id in config.SortParameters.Append(config.PredefinedParameters.ParameterSortMark.Id))
            {
                if (parameters.GetItem(id) == null)
                {
                    parameters.Add(new SMParameter(id.InternalName, false));
                }
            }
            return parameters;
        }
    }
}
