/*
 * Rejects assembly names that contain characters Revit does not allow in element names and asks
 * the user whether to skip this item or cancel. The answer becomes a ValidationResult, so a caller
 * can tell a clean name from skip-and-continue and from abort.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CommonControls.UI.MessageBoxEx;
using LanmeNo.ElementUtils.ElementNameUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;
using Brite.Controls;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public class AssemblyNameDoesNotContainsInvalidCharactersValidator : IAssemblyNameValidator
    {
        /// <summary>
        /// Valid names pass silently; otherwise the result depends on the user's choice in the
        /// dialog.
        /// </summary>
        public ValidationResult Validate(string name)
        {
            if (RevitElementNameUtils.IsContainingInvalidRevitNameCharacters(name))
            {
                return PromtToSelectActionWhenNameContainsInvalidCharacters(name);
            }

            return ValidationResult.Valid;
        }

        public ValidationResult PromtToSelectActionWhenNameContainsInvalidCharacters(string name)
        {
            var options = new List<MessageBoxExButton>
            {
                new MessageBoxExButton("SkipAndContinue",
                    FramingLocalizationUtils.GetString("globalMessageSkipThisHostAndContinue")),
                new MessageBoxExButton("Cancel",
                    Localization.GetString("buttonCancel"))
            };
            // The progress window is hidden while the modal dialog is open and shown again after
            // it closes.
            Progress.Hide();
            var result = MessageBoxExWPF.Show(
                    string.Format(FramingLocalizationUtils.GetString("globalMessageAssemblyNameContainsInvalidCharacters"), 
                        name, 
                        RevitElementNameUtils.InvalidRevitElementNameCharacters.Aggregate("", (x, y) => $"{x} {y}")),
                    AppDomainUtils.GetComponentDisplayName(), options,
                    MessageBoxExIcons.Question)
                ;
            Progress.Show();
            // Any result other than "Cancel" is treated as skip-and-continue.
            if (result == "Cancel")
            {
                return ValidationResult.InvalidAndCancelOperation;
            }
            return ValidationResult.InvalidSkipAndContinueOperation;
        }
    }
}
