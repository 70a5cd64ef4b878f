// Stands in for Revit's Autodesk.Revit.DB.RoutingConditions: the conditions a routing-preference lookup is made with.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class RoutingConditions
    {
        private readonly List<RoutingCondition> _conditions = new List<RoutingCondition>();

        public RoutingConditions(RoutingPreferenceErrorLevel errorLevel) { ErrorLevel = errorLevel; }

        public RoutingPreferenceErrorLevel ErrorLevel { get; }

        public void AppendCondition(RoutingCondition condition) => _conditions.Add(condition);
    }
}
