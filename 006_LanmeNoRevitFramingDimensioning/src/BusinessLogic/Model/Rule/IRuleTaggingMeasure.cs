namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A rule shown as a tab: its displayed name and the category or group it is for.
    /// </summary>
    public partial interface IRuleTaggingMeasure
    {
        string DisplayName { get; set; }

        long Category { get; set; }

        int GroupId { get; set; }
    }
}
