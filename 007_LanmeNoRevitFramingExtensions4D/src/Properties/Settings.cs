/*
 * The add-in's user settings, the source of the views' setting bindings (SettingBindingExtension).
 * No view binds a setting, so it holds none.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Properties
{
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();
    }
}
