/*
 * Looks up translated texts (ml codes) in the compiled resources of an assembly, for the current UI
 * culture. The overloads without an assembly search the calling assembly. A code that is not found
 * gives the default value, or the code itself when no default is given.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Ac.Mui
{
    public static class Localization
    {
        private const string ResourcesExtension = ".resources";

        private static readonly ConcurrentDictionary<Assembly, List<ResourceManager>> _managers = new();

        /// <summary>
        /// The two-letter code of the UI language the texts are looked up in ("en", "de" ...);
        /// setting it sets the current UI culture.
        /// </summary>
        public static string Language
        {
            get => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            set => CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(value);
        }

        /// <summary>
        /// Without inlining, GetCallingAssembly names the caller's assembly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key) =>
            GetString(Assembly.GetCallingAssembly(), key, null);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue) =>
            GetString(Assembly.GetCallingAssembly(), mlCode, defaultValue);

        /// <summary>The text of mlCode with its {0}, {1}, ... placeholders filled from args.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, params object[] args) =>
            string.Format(CultureInfo.CurrentCulture, GetString(Assembly.GetCallingAssembly(), mlCode, null), args);

        /// <summary>In debug mode every text is shown as its ml code, so a translator sees which code stands where.</summary>
        public static bool DebugMode { get; set; }

        public static string GetString(Assembly assembly, string mlCode, string defaultValue = "")
        {
            if (DebugMode)
                return mlCode;
            if (!string.IsNullOrEmpty(mlCode) && assembly != null)
            {
                foreach (var manager in GetManagers(assembly))
                {
                    try
                    {
                        var text = manager.GetString(mlCode, CultureInfo.CurrentUICulture);
                        if (text != null)
                            return text;
                    }
                    catch (MissingManifestResourceException)
                    {
                    }
                }
            }

            return string.IsNullOrEmpty(defaultValue) ? mlCode : defaultValue;
        }

        /// <summary>
        /// Captions the container and every control below it: a control's name is its ml code,
        /// looked up in the container's assembly; a control whose code is not found keeps its text.
        /// </summary>
        public static void SetControlsText(this System.Windows.Forms.Control container)
        {
            if (container == null)
                return;

            var assembly = container.GetType().Assembly;
            CaptionControl(assembly, container);
        }

        /// <summary>Captions the control itself (not the controls below it) from its name, as SetControlsText does.</summary>
        public static void SetControlText(System.Windows.Forms.Control control)
        {
            if (control != null && !string.IsNullOrEmpty(control.Name))
                control.Text = GetString(control.GetType().Assembly, control.Name, control.Text);
        }

        private static void CaptionControl(Assembly assembly, System.Windows.Forms.Control control)
        {
            if (!string.IsNullOrEmpty(control.Name))
                control.Text = GetString(assembly, control.Name, control.Text);

            foreach (System.Windows.Forms.Control child in control.Controls)
                CaptionControl(assembly, child);
        }

        private static List<ResourceManager> GetManagers(Assembly assembly) =>
            _managers.GetOrAdd(assembly, a => a.GetManifestResourceNames()
                .Where(n => n.EndsWith(ResourcesExtension))
                .Select(n => new ResourceManager(n.Substring(0, n.Length - ResourcesExtension.Length), a))
                .ToList());
    }
}
