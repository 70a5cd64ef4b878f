/*
 * Combines the character check and the truss empty-name check for an element, running them in that
 * order and stopping at the first non-Valid result.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public class TrussAssemblyNameValidator : IAssemblyNameValidator
    {
        private readonly IAssemblyNameValidator _emptyNameValidator;
        private readonly IAssemblyNameValidator _invalidCharactersValidator = new AssemblyNameDoesNotContainsInvalidCharactersValidator();

        public TrussAssemblyNameValidator(Element el, bool showSkipButton)
        {
            _emptyNameValidator = new TrussAssemblyNameIsNotEmptyValidator(el,showSkipButton);
        }

        public ValidationResult Validate(string value)
        {
            var validatorResult = _invalidCharactersValidator.Validate(value);
            // The empty-name dialog is reached only when the name passed the character check.
            if (validatorResult == ValidationResult.Valid)
                validatorResult = _emptyNameValidator.Validate(value);
            return validatorResult;
        }
    }
}
