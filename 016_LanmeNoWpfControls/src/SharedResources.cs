/*
 * Looks up a named style resource (a template, brush or style) in the resources the running
 * application has loaded: its own dictionaries and the merged theme dictionaries.
 */
using System.Windows;

namespace LanmeNo.Wpf.Controls
{
    public static class SharedResources
    {
        /// <summary>Null when no WPF application runs or no resource has that key.</summary>
        public static object GetResource(string key) => Application.Current?.TryFindResource(key);
    }
}
