/*
 * Applies another validator except for the rules it is told to ignore; those are always allowed.
 */
using System;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;

namespace LanmeNo.Revit.InsertExtensions.Insertion.Validators
{
    public class IgnoreByRuleValidator : IInsertionValidator
    {
        private readonly IInsertionValidator _validator;
        private readonly Func<SDRule, bool> _ignoreRule;

        public IgnoreByRuleValidator(IInsertionValidator validator, Func<SDRule, bool> ignoreRule)
        {
            _validator = validator;
            _ignoreRule = ignoreRule;
        }

        public bool IsValid(InsertInfo insertInfo, SDRule rule)
            => (rule != null && _ignoreRule(rule)) || _validator.IsValid(insertInfo, rule);
    }
}
