/*
 * A package of add-ins as it is installed: its definition, names, version, values and components,
 * read from the package file that is installed with it:
 *
 *   <Package Id="..." Solution="..." DisplayName="..." VersionMajor="1" VersionMinor="0" VersionBuild="0">
 *     <Parameter Name="..." Value="..." />
 *     <Component Id="..." DisplayName="...">
 *       <Parameter Name="..." Value="..." />
 *     </Component>
 *   </Package>
 *
 * A display version not given is major.minor.build.
 */
using System.Linq;
using System.Xml.Linq;

namespace Ac.Products
{
    public class Package
    {
        public Package(PackageDefinition definition, string displayName, string displayVersion, int versionMinor, int versionBuild,
            Parameters parameters, Components components)
        {
            Definition = definition;
            DisplayName = displayName;
            DisplayVersion = displayVersion;
            VersionMinor = versionMinor;
            VersionBuild = versionBuild;
            Parameters = parameters;
            Components = components;
        }

        public PackageDefinition Definition { get; }

        public string DisplayName { get; }

        public string DisplayVersion { get; }

        public int VersionMinor { get; }

        public int VersionBuild { get; }

        public Parameters Parameters { get; }

        public Components Components { get; }

        public static Package Load(string packageFile)
        {
            var root = XDocument.Load(packageFile).Root;
            int major = (int?)root.Attribute("VersionMajor") ?? 0;
            int minor = (int?)root.Attribute("VersionMinor") ?? 0;
            int build = (int?)root.Attribute("VersionBuild") ?? 0;
            string version = (string)root.Attribute("DisplayVersion") ?? $"{major}.{minor}.{build}";
            var components = root.Elements("Component").Select(c => new Component(
                new ComponentDefinition((string)c.Attribute("Id")),
                (string)c.Attribute("DisplayName"),
                (string)c.Attribute("DisplayVersion") ?? version,
                Parameters.Read(c)));
            return new Package(new PackageDefinition((string)root.Attribute("Id"), (string)root.Attribute("Solution") ?? string.Empty, major),
                (string)root.Attribute("DisplayName"), version, minor, build, Parameters.Read(root), new Components(components));
        }
    }
}
