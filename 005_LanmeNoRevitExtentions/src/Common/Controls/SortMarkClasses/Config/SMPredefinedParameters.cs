namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>The parameters a configuration needs whatever it sorts by: the one the marks are written to.</summary>
    public class SMPredefinedParameters
    {
        public SMParameter ParameterSortMark = new SMParameter();
    }
}
