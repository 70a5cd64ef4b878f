/*
 * Holds a shared resource set apart from the light and dark sets, which are keyed by theme type,
 * and creates all of them in the constructor.
 */
using System.Collections.Generic;

namespace LanmeNo.Wpf.Styles
{
	/// <remarks>Note::: Этот класс должен быть "Internal"</remarks>
	internal class AvailableThemeResources
	{
		public IThemeResources? CommonResources { get; set; }
		public Dictionary<ThemeType, IThemeResources> ThemesResources { get; set; } = [];

		public AvailableThemeResources()
		{
			CommonResources = new CommonTheme();
			// Dictionary Add throws on a repeated key, so each theme type maps to exactly one set.
			this.ThemesResources.Add(ThemeType.Light, new LightTheme());
			this.ThemesResources.Add(ThemeType.Dark, new DarkTheme());
		}
	}
}
