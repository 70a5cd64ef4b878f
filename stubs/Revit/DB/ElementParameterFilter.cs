// Stands in for Revit's Autodesk.Revit.DB.ElementParameterFilter: passes elements whose parameters meet all its rules.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementParameterFilter : ElementSlowFilter
    {
        private readonly List<FilterRule> _rules;

        public ElementParameterFilter(FilterRule rule) : this(rule, false) { }

        public ElementParameterFilter(FilterRule rule, bool inverted) : this(new List<FilterRule> { rule }, inverted) { }

        public ElementParameterFilter(IList<FilterRule> rules) : this(rules, false) { }

        public ElementParameterFilter(IList<FilterRule> rules, bool inverted) : base(inverted) { _rules = rules.ToList(); }

        protected override bool Passes(Element element) => _rules.All(r => r.ElementPasses(element));
    }
}
