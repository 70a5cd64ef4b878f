namespace LanmeNo.CommonControls.UI.UserProficiencySettings.ViewModel
{
    /// <summary>
    /// One level the user can choose, with the text shown for it.
    /// </summary>
    public class UserProficiencyLevelItem
    {
        public UserProficiencyLevelItem(UserProficiencyLevel proficiencyLevel)
        {
            ProficiencyLevel = proficiencyLevel;
        }

        public UserProficiencyLevel ProficiencyLevel { get; }

        public string Caption => ProficiencyLevel.ToString();

        public override string ToString() => Caption;
    }
}
