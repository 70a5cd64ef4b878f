/*
 * Resolves a named style resource through SharedResources while the markup is parsed. The key
 * comes from the constructor argument or from the ResourceKey property.
 */
namespace LanmeNo.Wpf.Controls.Converters;

using System;
using System.Windows.Markup;
using System.Windows;

/// <summary>Markup extension (MarkupExtends) to get style resources.</summary>
public class ResourceProviderExtension : MarkupExtension
{
    public string ResourceKey { get; set; }

    public ResourceProviderExtension()
    {

    }

    public ResourceProviderExtension(string resourceKey)
    {
        ResourceKey = resourceKey;
    }

    /// <exception cref="ArgumentNullException"></exception>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // A null or empty key makes the markup load fail instead of returning a null resource.
        if (string.IsNullOrEmpty(ResourceKey))
        {
            throw new ArgumentNullException(nameof(ResourceKey));
        }

        return SharedResources.GetResource(ResourceKey);
    }
}
