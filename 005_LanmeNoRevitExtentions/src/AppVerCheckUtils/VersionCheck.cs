/*
 * The add-ins' check for a newer build of their package. The newest published build is known only
 * to the maker's update service, which can't be reached from here (a plain stand-in for that
 * service): no newer build is known, so no update is required and no message is set.
 */
namespace LanmeNo.Revit.Extentions.AppVerCheckUtils
{
    public static class VersionCheck
    {
        /// <summary>
        /// Whether a newer build than major.minor.build of the package is published in the
        /// application's download folder; noLicenceMessage receives the service's message when it
        /// refuses the query.
        /// </summary>
        public static bool IsUpdateRequiredForCurrentBuild(string downloadFolder, ref string noLicenceMessage, string packageId,
            int versionMinor, int versionMajor, int versionBuild)
        {
            return false;
        }
    }
}
