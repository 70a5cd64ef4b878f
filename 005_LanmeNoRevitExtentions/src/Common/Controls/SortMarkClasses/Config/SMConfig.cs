namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// A sort-mark configuration: how the elements of one category are sorted and numbered into
    /// a mark parameter.
    /// </summary>
    public class SMConfig
    {
        /// <summary>The shared text parameter in which sort mark keeps the data of each element.</summary>
        public const string ElementDataParameterName = "SortMarkElementData";
    }
}
