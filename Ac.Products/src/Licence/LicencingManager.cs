/*
 * How the programs show the licence. Nothing here grants or checks a licence: the checks are the
 * licensing agent's, and they refuse.
 */
namespace Ac.Products.Licence
{
    public static class LicencingManager
    {
        /// <summary>Whether an about box offers the button that shows the licence information.</summary>
        public static bool ShowLicButton = true;
    }
}
