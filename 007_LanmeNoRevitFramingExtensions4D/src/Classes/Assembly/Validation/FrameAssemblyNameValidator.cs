/*
 * Validates a framing host's assembly name with two checks in sequence: disallowed characters
 * first, then emptiness. It returns the first non-Valid result, so each call shows at most one
 * dialog.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public class FrameAssemblyNameValidator : IAssemblyNameValidator
    {
        private readonly IAssemblyNameValidator _emptyNameValidator;
        private readonly IAssemblyNameValidator _invalidCharactersValidator = new AssemblyNameDoesNotContainsInvalidCharactersValidator();

        public FrameAssemblyNameValidator(FramingHost frameHost, bool showSkipButton)
        {
            // The part flag is true only when the host's DirectFrameHost is a Revit Part; a null
            // frameHost gives false through the null-conditional access.
            _emptyNameValidator = new FrameAssemblyNameIsNotEmptyValidator(frameHost, showSkipButton,frameHost?.DirectFrameHost is Part  );
        }

        public ValidationResult Validate(string value)
        {
            var validatorResult = _invalidCharactersValidator.Validate(value);
            // The emptiness check runs only when the character check returned Valid.
            if (validatorResult == ValidationResult.Valid)
                validatorResult = _emptyNameValidator.Validate(value);
            return validatorResult;
        }
    }
}
