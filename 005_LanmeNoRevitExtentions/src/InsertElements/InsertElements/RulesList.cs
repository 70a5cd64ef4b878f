using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The insert rules the library offers, as its RulesList.xml lists them.
    /// </summary>
    public class RulesList
    {
        public List<RulesListItem> Rules = new List<RulesListItem>();
    }
}
