namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// Grid column kind of a rules configuration field. ComboBox lists the field's data source in
    /// the column; ComboBoxCell leaves the list to be set per cell.
    /// </summary>
    public enum RuleParameterConfigurationFieldType
    {
        Text,
        ComboBox,
        ComboBoxCell,
        Boolean
    }
}
