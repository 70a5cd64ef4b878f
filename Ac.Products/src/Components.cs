/*
 * The components of a package.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ac.Products
{
    public class Components
    {
        private readonly List<Component> _components;

        public Components(IEnumerable<Component> components)
        {
            _components = components.ToList();
        }

        /// <summary>The component with the id, or null where the package has none.</summary>
        public Component GetComponent(string id)
        {
            return _components.FirstOrDefault(c => c.Definition.Id == id);
        }
    }
}
