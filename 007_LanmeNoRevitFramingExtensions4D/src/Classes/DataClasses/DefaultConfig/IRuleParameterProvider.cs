/*
 * Adds this object's parameters to a rule parameter set under a group, and reads edited results
 * back.
 */
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IRuleParameterProvider
    {
        /// <summary>
        /// The set is passed by ref, so an implementation may replace the caller's instance with a
        /// new one.
        /// </summary>
        void AddRuleParameters(ref RuleParameterSet ruleParameterSet, Document doc, string lengthFormat,
            string groupIdent);

        void UpdateFromRuleParameters(Document doc, RuleParameterSet rezultParameters);
    }
}
