/*
 * Truss counterpart of the empty-name check for any Revit element. It treats a null, empty or
 * whitespace name as invalid and warns with the element's family and type name and id. The user's
 * choice is returned as cancel or skip, using fixed English wording rather than localized strings.
 */
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using Ac.Mui;
using Autodesk.Revit.DB;
using Brite.Controls;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain;
using ElementIdExtensions = LanmeNo.Utilities.Extensions.ElementIdExtensions;
using MessageBoxEx = LanmeNo.CommonControls.UI.MessageBoxEx.MessageBoxExWPF;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public class TrussAssemblyNameIsNotEmptyValidator : IAssemblyNameValidator
    {
        /// <summary>
        /// When false, the dialog contains only the Cancel option.
        /// </summary>
        private readonly bool _showSkipButton;
        /// <summary>
        /// Element described in the warning message; its Id is read for display.
        /// </summary>
        private readonly Element _el;

        public TrussAssemblyNameIsNotEmptyValidator(Element el,bool showSkipButton)
        {
            _showSkipButton = showSkipButton;
            this._el = el;
        }
        public ValidationResult Validate(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return PromtToSelectActionWhenNameIsEmpty();
            }

            return ValidationResult.Valid;
        }
        public ValidationResult PromtToSelectActionWhenNameIsEmpty()
        {
            var options = new List<MessageBoxExButton>();
            // The skip option is added before Cancel, so it is listed first.
            if (_showSkipButton)
                options.Add(new MessageBoxExButton("SkipAndContinue",
                    $"_Skip this Element and Continue to Create Assembly for Next Element"));

            options.Add(new MessageBoxExButton("Cancel",
                "_Cancel"));
            // The progress window is hidden so the modal warning is not covered, and it is
            // restored once the user answers.
            Progress.Hide();
            var result = MessageBoxEx.Show(
                    $"\"Mark\" parameter is empty.\n" +
                    $"\nElement - {ElementInfoUtils.GetFamilyAndTypeName(this._el, false)} , Id - {ElementIdExtensions.IntOrLong(this._el.Id)}" +
                    $"\n\nHow do you want to procceed?\n", AppDomainUtils.GetComponentDisplayName(), options,
                    MessageBoxExIcons.Warning)
                ;
            Progress.Show();
            // Any answer other than "Cancel", including a dialog without a skip button, yields
            // skip-and-continue.
            if (result == "Cancel")
            {
                return ValidationResult.InvalidAndCancelOperation;
            }
            return ValidationResult.InvalidSkipAndContinueOperation;

        }

    }
}
