/*
 * Holds a rule uid and a priority, both kept as strings, as one pair for joining measurements
 * between tabs that share the same rule.
 */
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    public class JoinMeasurementsBetweenSameRuleTabsInfo
    {
        public string RuleUid;

        public string Priority;

        public JoinMeasurementsBetweenSameRuleTabsInfo(string ruleUid, string priority)
        {
            RuleUid = ruleUid;
            Priority = priority;
        }
    }
}
