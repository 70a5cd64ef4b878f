/*
 * Looks up a translated text once, while the markup is parsed, through Localization.GetString. It
 * then appends a suffix and can upper-case the result. The value is a plain string, so it stays
 * the same if the language changes later.
 */
namespace LanmeNo.Wpf.Controls.Converters;

using System;
using System.Windows.Markup;
using Ac.Mui;

/// <summary>Markup extension (MarkupExtends) to set localization.</summary>
public class TranslateExtension : MarkupExtension
{
    private string _key;
    private string _defaultValue;
    [ConstructorArgument("defaultValue")]
    public string DefaultValue
    {
        get => _defaultValue;
        set => _defaultValue = value;
    }

     /// <summary>
     /// Empty by default, so appending it leaves the text unchanged.
     /// </summary>
     private string _postfix = "";

    public TranslateExtension()
    {
        
    }

    public TranslateExtension(string key, string defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    [ConstructorArgument("key")]
     public string Key
     {
        get => _key;
        set => _key = value;
     }

     /// <summary>
     /// Text put before the looked-up text by extensions that add one; empty by default.
     /// </summary>
     public string Prefix { get; set; } = "";

     [ConstructorArgument("postfix")]
     public string Postfix
     {
        get => _postfix;
        set => _postfix = value;
     }

     public bool ToUpper { get; set; }

     public override object ProvideValue(IServiceProvider serviceProvider)
     {
        // The two-argument overload is used only when DefaultValue is set. For example, with
        // Postfix ":" the result is the looked-up text followed by a colon.
        var result = _defaultValue != null ? Localization.GetString(_key, _defaultValue) + _postfix : Localization.GetString(_key) + _postfix;

        if (ToUpper)
        {
            // Runs after the postfix is appended, so the suffix is upper-cased too, using the
            // current culture.
            result = result.ToUpper();
        }

        return result;
     }
}
