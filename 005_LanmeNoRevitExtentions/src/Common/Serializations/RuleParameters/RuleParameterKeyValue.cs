namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One choice of a rule parameter's drop-down: the key stored as the value, and the text shown.
    /// </summary>
    public class RuleParameterKeyValue
    {
        public string Key;
        public string Value;
    }
}
