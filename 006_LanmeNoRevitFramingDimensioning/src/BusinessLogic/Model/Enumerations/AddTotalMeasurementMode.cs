namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Which ends of the overall total a dimension line takes in as well.
    /// </summary>
    public enum AddTotalMeasurementMode
    {
        Unspecified,
        None,
        First,
        Last,
        FirstAndLast,
        ByGroup,
    }
}
