/*
 * The values an element's parameters had when they were persisted with its stud info: each parameter
 * holding a value, by name, as the text Revit shows for it (or its string).
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public class ElementPersistedParameters
    {
        public ElementPersistedParameters()
        {
        }

        public ElementPersistedParameters(Element element)
        {
            if (element == null)
            {
                return;
            }

            foreach (Parameter parameter in element.Parameters)
            {
                var name = parameter?.Definition?.Name;
                if (string.IsNullOrEmpty(name) || !parameter.HasValue || Values.ContainsKey(name))
                {
                    continue;
                }

                Values[name] = parameter.AsValueString() ?? parameter.AsString();
            }
        }

        public SerializableDictionary<string, string> Values { get; set; } = new SerializableDictionary<string, string>();
    }
}
