/*
 * Allows an insertion only when every one of its validators allows it.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;

namespace LanmeNo.Revit.InsertExtensions.Insertion.Validators
{
    public class CompositeAndValidator : IInsertionValidator
    {
        private readonly IInsertionValidator[] _validators;

        public CompositeAndValidator(params IInsertionValidator[] validators)
        {
            _validators = validators;
        }

        /// <summary>
        /// All stops at the first validator that refuses, so later ones are never called; with no
        /// validators given, the params array is empty and every insertion is allowed.
        /// </summary>
        public bool IsValid(InsertInfo insertInfo, SDRule rule) => _validators.All(v => v.IsValid(insertInfo, rule));
    }
}
