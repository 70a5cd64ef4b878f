/*
 * Forwards text lookups and control captioning to Localization, passing this assembly so codes
 * resolve against its resources.
 */
namespace LanmeNo.SmartBrowser.Mui
{
    using System.Reflection;
    using System.Runtime.CompilerServices;

    using Ac.Mui;

    public static class SmartBrowserMui
    {
        /// <summary>
        /// Without inlining, GetExecutingAssembly names this assembly, not a caller's.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = "") =>
            Localization.GetString(Assembly.GetExecutingAssembly(), mlCode, defaultValue);

        public static void SetControlsText(System.Windows.Forms.Control container) =>
            Localization.SetControlsText(container);
    }

    public class SmartBrowserMuiHack
    {
    }
}
