/*
 * When a rule joins its dimensions, marks its measurement infos of the different view tabs so that
 * their dimension lines can be joined with one another: each gets the rule's uid and, as priority,
 * the place of its tab among the rule's tabs. Infos to nearest elements keep their own lines.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    public class RuleInterTabJoinDimensionLines
    {
        private readonly MeasureRule _rule;

        public RuleInterTabJoinDimensionLines(MeasureRule rule)
        {
            _rule = rule;
        }

        public IEnumerable<MeasurementInfo> JoinBetweenRuleTabs(List<MeasurementInfo> measurementInfos)
        {
            if (!_rule.CommonDetails.JoinMeasures)
            {
                return measurementInfos;
            }

            var tabs = _rule.MeasureDetails.Select(m => m.ViewType).ToList();
            foreach (var info in measurementInfos.Where(i => i.ElementPositionInView != ElementViewType.NearestElement))
            {
                info.JoinMeasuresBetweenSameRuleDifferentTabs = true;
                info.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo(_rule.ID.ToString(),
                    tabs.IndexOf(info.ElementPositionInView).ToString());
            }

            return measurementInfos;
        }
    }
}
