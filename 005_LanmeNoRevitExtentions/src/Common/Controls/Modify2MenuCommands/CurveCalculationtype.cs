namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>Which point of an element CalculateCoordinates gives, in shared or project coordinates.</summary>
    public enum CurveCalculationtype
    {
        SharedStartPoint,
        SharedMiddlePoint,
        SharedEndPoint,
        ProjectStartPoint,
        ProjectMiddlePoint,
        ProjectEndPoint
    }
}
