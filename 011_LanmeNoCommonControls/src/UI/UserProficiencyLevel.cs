namespace LanmeNo.CommonControls.UI
{
    /// <summary>
    /// How much of a configuration window the user sees: the basic settings only, or all of them.
    /// </summary>
    public enum UserProficiencyLevel
    {
        Basic,
        Expert
    }
}
