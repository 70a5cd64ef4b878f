/*
 * One add-in of a package, with the names and values it is shown with.
 */
namespace Ac.Products
{
    public class Component
    {
        public Component(ComponentDefinition definition, string displayName, string displayVersion, Parameters parameters)
        {
            Definition = definition;
            DisplayName = displayName;
            DisplayVersion = displayVersion;
            Parameters = parameters;
        }

        public ComponentDefinition Definition { get; }

        public string DisplayName { get; }

        public string DisplayVersion { get; }

        public Parameters Parameters { get; }
    }
}
