namespace LanmeNo.CommonControls.UI.UserProficiencySettings.Model
{
    /// <summary>
    /// The proficiency level the user chose, as it is saved in the user's settings file.
    /// </summary>
    public class UserProficiencySettingsModel
    {
        public UserProficiencySettingsModel()
        {
        }

        public UserProficiencySettingsModel(UserProficiencyLevel selectedLevel)
        {
            SelectedLevel = selectedLevel;
        }

        public UserProficiencyLevel SelectedLevel { get; set; }
    }
}
