using System.Windows;
using System.Windows.Controls;
using LanmeNo.CommonControls.UI.UserProficiencySettings.Model;

namespace LanmeNo.CommonControls.UI.UserProficiencySettings
{
    /// <summary>
    /// Makes the button of a settings window that shows the user's proficiency level and opens its selector.
    /// </summary>
    public static class UserProficiencyButtonCreator
    {
        public static Button CreateUserProficiencyButton(UserProficiencySettingsModel settings, Window owner)
        {
            return new Button
            {
                Content = GetButtonContentGrid(settings),
                ToolTip = Ac.Mui.Localization.GetString("globalCaptionUserProficiency", "User proficiency"),
                Margin = new Thickness(2)
            };
        }

        /// <summary>
        /// The button's content: the chosen level's name.
        /// </summary>
        public static Grid GetButtonContentGrid(UserProficiencySettingsModel settings)
        {
            var grid = new Grid();
            grid.Children.Add(new TextBlock
            {
                Text = (settings?.SelectedLevel ?? UserProficiencyLevel.Basic).ToString(),
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, 0, 4, 0)
            });
            return grid;
        }
    }
}
