/*
 * What the running add-in set up for the session: its component names, help address and named
 * values that commands read back.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace LanmeNo.Utilities.AppDomainUtils
{
    public static class ConfigAppDomain
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        private static string _componentName = string.Empty;
        private static string _componentDisplayName = string.Empty;
        private static string _helpUrl = string.Empty;

        public static void InitAppDomain(string language, string product, string subProduct, string helpUrl, string componentDisplayName = null)
        {
            SetValue("Language", language);
            SetValue("Product", product);
            SetValue("SubProduct", subProduct);
            _helpUrl = helpUrl ?? string.Empty;
            if (componentDisplayName != null)
                _componentDisplayName = componentDisplayName;
        }

        /// <summary>The language the session was set up in (InitAppDomain), or else the default.</summary>
        public static string GetDesiredLanguage(string defaultLanguage = "en") => GetValue("Language", defaultLanguage);

        public static void SetComponentName(string componentName) => _componentName = componentName ?? string.Empty;

        public static string GetComponentName() => _componentName;

        /// <summary>Whether the running component is Wood Framing CLT or Smart Documentation (by its component name).</summary>
        public static bool IsWoodFramingCltOrSmartDocumentation() =>
            _componentName == "Wood Framing CLT" || _componentName == "Smart Documentation";

        /// <summary>The display name given at start-up, or else the component name.</summary>
        public static string GetComponentDisplayName() =>
            string.IsNullOrEmpty(_componentDisplayName) ? _componentName : _componentDisplayName;

        public static string GetHelpUrl() => _helpUrl;

        /// <summary>
        /// The address of a page of the help: a full address is kept, a page name is appended to the help
        /// address; no page gives the help address itself.
        /// </summary>
        public static string GetHelpUrl(string page)
        {
            if (string.IsNullOrWhiteSpace(page))
                return _helpUrl;
            if (System.Uri.IsWellFormedUriString(page, System.UriKind.Absolute) || string.IsNullOrWhiteSpace(_helpUrl))
                return page;
            return _helpUrl.TrimEnd('/') + "/" + page.TrimStart('/');
        }

        /// <summary>The folder of the running component's library (set with the "ComponentLibaryPath" value), or "".</summary>
        public static string GetComponentLibaryPath() => GetValue("ComponentLibaryPath", string.Empty);

        public static void SetComponentLibaryPath(string path) => SetValue("ComponentLibaryPath", path);

        /// <summary>Whether the running component is Wood Framing CLT (by its component name).</summary>
        public static bool IsWoodFramingClt() => _componentName == "Wood Framing CLT";

        /// <summary>Opens the help address given at start-up; does nothing when there is none.</summary>
        public static void ShowHelp()
        {
            if (string.IsNullOrWhiteSpace(_helpUrl))
                return;
            Process.Start(new ProcessStartInfo(_helpUrl) { UseShellExecute = true });
        }

        /// <summary>
        /// The unit system of the component library in use, which is also the name of its folder
        /// under the library ("Metric" or "Imperial"); "Metric" until the add-in sets another.
        /// </summary>
        public static string GetComponentLibraryUnitType() => GetValue("ComponentLibraryUnitType", "Metric");

        /// <summary>The folder of the library's unit system in use: the library folder joined with "Metric" or "Imperial".</summary>
        public static string GetComponentLibaryPathToMetricOrImperial() =>
            System.IO.Path.Combine(GetComponentLibaryPath(), GetComponentLibraryUnitType());

        public static string GetValue(string key, string defaultValue) =>
            Values.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetValue(string key, string value) => Values[key] = value;
    }
}
