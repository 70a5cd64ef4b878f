/*
 * Resolves a markup translation key through SmartDetailsLocalizationUtils, wrapping the looked-up
 * text with the Prefix and Postfix inherited from TranslateExtension.
 */
#region References

using System;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources;
using LanmeNo.Wpf.Controls.Converters;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Forms.Converters;

public class SmartDetailsAndMepTranslationExtension : TranslateExtension
{
	#region Constructors

	public SmartDetailsAndMepTranslationExtension() { }

	public SmartDetailsAndMepTranslationExtension(string key, string defaultValue)
		:
		base(key, defaultValue) { }

	#endregion

	#region Overrides

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		// A null default is passed on as "", so the lookup always gets a non-null fallback;
		// concatenation turns a null Prefix or Postfix into nothing.
		return string.IsNullOrEmpty(DefaultValue) ?
			Prefix + SmartDetailsLocalizationUtils.GetString(Key, "") + Postfix :
			Prefix + SmartDetailsLocalizationUtils.GetString(Key, DefaultValue) + Postfix;
	}

	#endregion
}
