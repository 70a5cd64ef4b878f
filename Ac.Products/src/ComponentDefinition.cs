/*
 * What identifies a component of a package: its id.
 */
namespace Ac.Products
{
    public class ComponentDefinition
    {
        public ComponentDefinition(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
