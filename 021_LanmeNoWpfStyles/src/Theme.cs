/*
 * Holds one theme resource dictionary per thread, created on first access and filled with the
 * Light colours. LoadThemeType writes the common values and then the chosen theme's values into
 * it, keyed by the enum names. GetResource reads values back by those same names.
 * ThemeResourceDictionary merges that same dictionary instance into XAML resources, and
 * ThemeResourceExtension looks up a ThemeResourceKey dynamically by its name.
 */
using System;
using System.Linq;
using System.Windows;
using static LanmeNo.Wpf.Styles.AvailableThemeResources;
using LanmeNo.Wpf.Styles.Utilities;

namespace LanmeNo.Wpf.Styles
{
    public class Theme
    {
        /// <summary>
        /// Because the field is ThreadStatic, each thread that reads ResourceDictionary creates and
        /// fills its own instance.
        /// </summary>
        [ThreadStatic] private static ResourceDictionary? _resourceDictionary;
        public static ThemeType ThemeType { get; set; } = ThemeType.Light;
        internal static AvailableThemeResources AvailableResources { get; set; } = new AvailableThemeResources();
        public static ResourceDictionary ResourceDictionary
        {
            get
            {
                if (_resourceDictionary != null)
                    return _resourceDictionary;

                // The field is assigned before loading because LoadThemeType writes through this
                // getter; loading first would re-enter the getter while the field is still null
                // and recurse without end.
                _resourceDictionary = new ResourceDictionary();
                var themeType = ThemeType;
                LoadThemeType(ThemeType.Light);
                ThemeType = themeType;
                return _resourceDictionary;
            }
        }
        public static void LoadThemeType(ThemeType type)
        {
            ThemeType = type;

            foreach (var data in AvailableResources.CommonResources.ThemeResourceValues)
            {
                SetResource(data.Key.ToString(), data.Value);
            }
            // This pass runs after the common pass, so a theme value overwrites a common value
            // that has the same key.
            foreach (var data in AvailableResources.ThemesResources[type].ThemeResourceValues)
            {
                SetResource(data.Key.ToString(), data.Value);
            }
        }

        public static object? GetResource(ThemeResourceKey resourceKey)
        {
            if (!ResourceDictionary.Contains(resourceKey.ToString()))
                return null;

            return ResourceDictionary[resourceKey.ToString()];
        }

        public static void SetResource(object key, object resource)
        {
            ResourceDictionary[key] = resource;
        }
    }

    public class ThemeResourceDictionary : ResourceDictionary
    {
        public ThemeResourceDictionary()
        {
            MergedDictionaries.Add(Theme.ResourceDictionary);
        }
    }

    public class ThemeResourceExtension : DynamicResourceExtension
    {
        public ThemeResourceKey ResourceKey
        {
            get
            {
                ThemeResourceKey parsedResource;
                // A key that is not a ThemeResourceKey name leaves the default enum value.
                Enum.TryParse<ThemeResourceKey>(base.ResourceKey.ToString(), out parsedResource);
                return parsedResource;
            }
            set
            {
                base.ResourceKey = (value).ToString();
            }
        }
    }
}
