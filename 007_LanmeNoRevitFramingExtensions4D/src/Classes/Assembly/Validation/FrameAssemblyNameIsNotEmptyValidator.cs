/*
 * Treats a null, empty or whitespace-only assembly name as invalid and shows a warning dialog. The
 * dialog identifies the host by family and type name and by element id, then maps the user's
 * choice to cancel or skip. The wording uses the tool's host label, or the localized part caption
 * when the host is a Part. The skip button is offered only when requested.
 */
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;
using Brite.Controls;
using Autodesk.Revit.DB;
using Brite.Controls;
using MessageBoxEx = LanmeNo.CommonControls.UI.MessageBoxEx.MessageBoxExWPF;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain;
using ElementIdExtensions = LanmeNo.Utilities.Extensions.ElementIdExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public class FrameAssemblyNameIsNotEmptyValidator : IAssemblyNameValidator
    {
        /// <summary>
        /// Controls whether the dialog offers the skip option in addition to Cancel.
        /// </summary>
        private readonly bool _showSkipButton;
        /// <summary>
        /// Host whose DirectFrameHost supplies the family and type name and the id shown in the
        /// message.
        /// </summary>
        private readonly FramingHost _frameHost;
        /// <summary>
        /// When true, the message names the host with the localized part caption instead of the
        /// tool's host string.
        /// </summary>
        private readonly bool _isPart;

        public FrameAssemblyNameIsNotEmptyValidator(FramingHost frameHost, bool showSkipButton, bool isPart)
        {
            _isPart = isPart;
            _showSkipButton = showSkipButton;
            _frameHost = frameHost;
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
            var frameHostString = GLOBAL_STATE.GetToolFrameHostString();
            if (_isPart)  frameHostString = FramingLocalizationUtils.GetString("globalCaptionPart"); 
            var options = new List<MessageBoxExButton>();
            // Without a skip button the dialog offers only "Cancel". The mapping below still turns
            // any other result into skip-and-continue.
            if (_showSkipButton)
                options.Add(new MessageBoxExButton("SkipAndContinue",
                    $"_Skip this {frameHostString} and Continue Create Assembly for Next {frameHostString}"));

            options.Add(new MessageBoxExButton("Cancel",
                "_Cancel"));
            Progress.Hide();
            var result = MessageBoxEx.Show(
                    $"{frameHostString} parameter \"Mark\" is empty.\n" +
                    $"\n{frameHostString} - {ElementInfoUtils.GetFamilyAndTypeName(_frameHost.DirectFrameHost, false)} , Id - {ElementIdExtensions.IntOrLong(_frameHost.DirectFrameHost.Id)}" +
                    $"\n\nHow do you want to proceed?\n", AppDomainUtils.GetComponentDisplayName(), options,
                    MessageBoxExIcons.Warning)
                ;
            Progress.Show();
            // Only the exact button key "Cancel" aborts; every other returned value means skip.
            if (result == "Cancel")
            {
                return ValidationResult.InvalidAndCancelOperation;
            }
            return ValidationResult.InvalidSkipAndContinueOperation;

        }

    }
}
