namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// Which way a measurement runs: along the view's right or up direction, along diagonal
    /// elements (their length or total), or across them.
    /// </summary>
    public enum MeasurementType
    {
        Horizontal,
        Vertical,
        Diagonal,
        DiagonalAcross,
        Face,
        CoverOfSection,
    }
}
