/*
 * The preview of a member type beside its row on the configuration pages: the type's name and its
 * parameters, each with its name and its value as Revit shows it, sorted by name. An empty preview
 * when there is no type.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class ParameterGroupVM
    {
        public ParameterGroupVM(Element element)
        {
            if (element == null)
                return;
            Name = element is FamilySymbol symbol ? symbol.FamilyName + ": " + symbol.Name : element.Name;
            foreach (Parameter parameter in element.Parameters)
            {
                if (parameter?.Definition == null)
                    continue;
                Parameters.Add(new KeyValue { Key = parameter.Definition.Name, Value = parameter.AsValueString() ?? parameter.AsString() ?? string.Empty });
            }
            Parameters = Parameters.OrderBy(x => x.Key).ToList();
        }

        public string Name { get; set; } = string.Empty;

        public List<KeyValue> Parameters { get; set; } = new List<KeyValue>();
    }
}
