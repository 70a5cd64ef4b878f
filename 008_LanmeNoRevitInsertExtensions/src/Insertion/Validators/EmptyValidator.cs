/*
 * Validates nothing: every insertion is allowed.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;

namespace LanmeNo.Revit.InsertExtensions.Insertion.Validators
{
    public class EmptyValidator : IInsertionValidator
    {
        /// <summary>
        /// Reads neither the insertion nor the rule, so either may be null and the answer is still
        /// true.
        /// </summary>
        public bool IsValid(InsertInfo insertInfo, SDRule rule) => true;
    }
}
