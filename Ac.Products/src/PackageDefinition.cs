/*
 * What identifies a package: its id, the solution it belongs to and its major version.
 */
namespace Ac.Products
{
    public class PackageDefinition
    {
        public PackageDefinition(string id, string solution, int versionMajor)
        {
            Id = id;
            Solution = solution;
            VersionMajor = versionMajor;
        }

        public string Id { get; }

        public string Solution { get; }

        public int VersionMajor { get; }
    }
}
