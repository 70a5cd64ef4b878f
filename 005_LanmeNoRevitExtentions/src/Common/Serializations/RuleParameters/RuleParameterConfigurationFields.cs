using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The columns of a rules configuration, and the one whose value identifies a row.
    /// </summary>
    public class RuleParameterConfigurationFields
    {
        public string KeyFieldName;
        public List<RuleParameterConfigurationField> Fields = new List<RuleParameterConfigurationField>();

        /// <summary>The field of that name, or null.</summary>
        public RuleParameterConfigurationField GetField(string name) => Fields.Find(x => x.Name == name);
    }
}
