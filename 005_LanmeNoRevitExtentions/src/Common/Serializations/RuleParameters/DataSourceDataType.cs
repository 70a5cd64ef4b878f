namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// How a rule parameter's data source is edited: DataTable is a drop-down of one row,
    /// DataSet a selection dialog that picks several rows into the Selected table.
    /// </summary>
    public enum DataSourceDataType
    {
        DataTable,
        DataSet
    }
}
