// Stands in for Revit's Autodesk.Revit.DB.RoutingPreferenceManager: the rules of a pipe or duct type, by group.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class RoutingPreferenceManager
    {
        private readonly Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>> _rules =
            new Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>>();

        public PreferredJunctionType PreferredJunctionType { get; set; } = PreferredJunctionType.Tee;

        public void AddRule(RoutingPreferenceRuleGroupType groupType, RoutingPreferenceRule rule)
        {
            if (!_rules.ContainsKey(groupType)) _rules[groupType] = new List<RoutingPreferenceRule>();
            _rules[groupType].Add(rule);
        }

        public int GetNumberOfRules(RoutingPreferenceRuleGroupType groupType) =>
            _rules.TryGetValue(groupType, out var rules) ? rules.Count : 0;

        public RoutingPreferenceRule GetRule(RoutingPreferenceRuleGroupType groupType, int index) => _rules[groupType][index];

        /// <summary>Plain answer: the part of the group's first rule, whatever the conditions; the stand-in keeps no size ranges.</summary>
        public ElementId GetMEPPartId(RoutingPreferenceRuleGroupType groupType, RoutingConditions conditions) =>
            _rules.TryGetValue(groupType, out var rules) && rules.Any() ? rules[0].MEPPartId : ElementId.InvalidElementId;
    }
}
