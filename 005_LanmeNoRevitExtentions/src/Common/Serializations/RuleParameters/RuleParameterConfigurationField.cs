namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One column of a rules configuration. A Serialize field holds an object that is kept as XML
    /// text in the column Name + "_S".
    /// </summary>
    public class RuleParameterConfigurationField
    {
        public string Name;
        public string Caption;
        public RuleParameterConfigurationFieldType FieldType;
        public bool Hidden;
        public bool Serialize;
    }
}
