namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>A condition of a configuration's element filter: the parameter has this value.</summary>
    public class SMElementFilterRule
    {
        public string ParameterName;
        public string Value;
    }
}
