/*
 * Where a package is installed.
 */
namespace Ac.Products
{
    public class InstalledPackageBase
    {
        public InstalledPackageBase(string programLocation)
        {
            ProgramLocation = programLocation;
        }

        /// <summary>The folder the package's program files stand in.</summary>
        public string ProgramLocation { get; }
    }
}
