/*
 * The named values a package or a component carries (ribbon tab name, help address, about text, ...).
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Ac.Products
{
    public class Parameters
    {
        private readonly Dictionary<string, string> _values;

        public Parameters(IDictionary<string, string> values)
        {
            _values = new Dictionary<string, string>(values);
        }

        /// <summary>The value named, or null where the package does not name it.</summary>
        public string GetValue(string name)
        {
            return _values.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>The Parameter children (Name, Value) of a package file's element.</summary>
        internal static Parameters Read(XElement element)
        {
            return new Parameters(element.Elements("Parameter")
                .ToDictionary(p => (string)p.Attribute("Name"), p => (string)p.Attribute("Value") ?? string.Empty));
        }
    }
}
