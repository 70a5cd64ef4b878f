namespace LanmeNo.Revit.Extentions.Common.FormulaCalculator
{
    /// <summary>
    /// Where a formula input takes its value from: a parameter of the element, a parameter of the
    /// project information, or a normative value typed in (and documented by a file).
    /// </summary>
    public enum NormativeDataItemSource
    {
        Undefined,
        Element,
        Project,
        Normative
    }
}
