/*
 * The rule list of the stud split window: where the cut lies (array from the bottom or the top, the
 * offset, the offset from a picked element with its pick button) and the gap between the two pieces.
 * CreateRuleParameters fills the list from the settings; UpdateFromRuleParameters writes the edits
 * back. While the user edits, the window's OK button is enabled only when every length is a number
 * and the gap is not negative. The pick button's command is wired by StudSplitUiService. Written
 * from its callers (DefaultFrameInfoWPF, StudSplitUiService), after HorAdditionalElementVM.
 */
using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel
{
    /// <summary>
    /// Edits the StudSplitSettings object handed to the constructor in place, so the caller sees
    /// the changes after UpdateFromRuleParameters runs. CreateRuleParameters must run first,
    /// because it builds RuleParameters and stores the document that validation uses.
    /// </summary>
    public class SplitStudSettingsVm : IRuleParameterExtendedProvider
    {
        /// <summary>
        /// The caller's own instance, not a copy: UpdateFromRuleParameters assigns its properties
        /// directly.
        /// </summary>
        private readonly StudSplitSettings _settings;
        /// <summary>
        /// Receives the validation result each time a rule parameter changes. It may be null, and
        /// then nothing is enabled or disabled.
        /// </summary>
        private readonly Action<bool> _setButtonEnabled;
        /// <summary>
        /// Set only by CreateRuleParameters and read by PropertyChangedMy, so validation uses the
        /// document the lengths were formatted for.
        /// </summary>
        private Document _doc;

        public SplitStudSettingsVm(StudSplitSettings settings, string caption, Action<bool> setButtonEnabled)
        {
            _settings = settings;
            _setButtonEnabled = setButtonEnabled;
            DisplayName = caption;
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; private set; }

        /// <summary>
        /// Builds a new list each call, replacing the previous one, and attaches the change handler
        /// only after every parameter is added.
        /// </summary>
        public void CreateRuleParameters(Document doc, FormShowReason formShowReason)
        {
            _doc = doc;
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();

            var arrayDirection = new RuleParameterExtended
            {
                Name = "ruleArrayDirection",
                Caption = FramingLocalizationUtils.GetString("globalCaptionArrayType"),
            };
            arrayDirection.AddKeyValue(nameof(ArrayFromTopBottom.FromBottom), FramingLocalizationUtils.GetString("globalCaptioArrayFromBottom"));
            arrayDirection.AddKeyValue(nameof(ArrayFromTopBottom.FromTop), FramingLocalizationUtils.GetString("globalCaptionArrayFromTop"));
            // Any direction that IsFromTop accepts shows as the FromTop key; every other value
            // shows as FromBottom, so the value always matches one of the two keys added above.
            arrayDirection.ValueString = ArrayFromTopBottomUtils.IsFromTop(_settings.ArrayDirection)
                ? nameof(ArrayFromTopBottom.FromTop)
                : nameof(ArrayFromTopBottom.FromBottom);
            arrayDirection.SetDataType(typeof(string));
            RuleParameters.Add(arrayDirection);

            RuleParameters.Add(RuleParameterExtended.CreateLength(doc, "ruleOffset",
                Ac.Mui.Localization.GetString("globalCaptionOffset"), _settings.Offset));
            RuleParameters.Add(RuleParameterExtended.CreateLength(doc, "offsetFromSelectedElementRule",
                Ac.Mui.Localization.GetString("globalCaptionOffsetFromSelectedElement"), _settings.OffsetFromSelectedElement));
            // Holds no value of its own; UpdateFromRuleParameters never reads it, and its command
            // is not assigned here.
            RuleParameters.Add(new RuleParameterExtendedWithCommand
            {
                Name = "pickElementToOffsetFrom",
                Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                CommandCaption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
            });
            RuleParameters.Add(RuleParameterExtended.CreateLength(doc, "ruleGap",
                FramingLocalizationUtils.GetString("globalCaptionSplitStudGap"), _settings.Gap));

            // Attaching the handler last means filling the list raises no validation calls.
            RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
        }

        /// <summary>
        /// Writes back in the order the list shows them. Each length is passed its current setting
        /// along with the edited text.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // A missing parameter or a key that is not an ArrayFromTopBottom name is swallowed, so
            // the earlier ArrayDirection stays.
            try
            {
                _settings.ArrayDirection = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom),
                    RuleParameters.FindParameter("ruleArrayDirection").GetValueString());
            }
            catch
            {
            }
            _settings.Offset = RuleParameters.UpdateDoubleLength("ruleOffset", doc, _settings.Offset);
            _settings.OffsetFromSelectedElement = RuleParameters.UpdateDoubleLength("offsetFromSelectedElementRule", doc, _settings.OffsetFromSelectedElement);
            _settings.Gap = RuleParameters.UpdateDoubleLength("ruleGap", doc, _settings.Gap);
        }

        /// <summary>
        /// Runs on every property change in the list and re-checks all three lengths, not just the
        /// one that changed.
        /// </summary>
        private void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            // If a lookup or validator throws, the exception is swallowed and the button keeps its
            // previous state.
            try
            {
                // Both offsets must pass the general number check, meaning the validator returns
                // null; the gap must pass the non-negative check. One failure disables the button.
                bool valid = Validator.ValidateDouble(_doc, RuleParameters.FindParameter("ruleOffset")) == null
                             && Validator.ValidateDouble(_doc, RuleParameters.FindParameter("offsetFromSelectedElementRule")) == null
                             && Validator.ValidateDoubleValuePossitive(_doc, RuleParameters.FindParameter("ruleGap")) == null;
                _setButtonEnabled?.Invoke(valid);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Defaults to "StudSplit"; callers can overwrite it through the setter.
        /// </summary>
        public string TAG { get; set; } = "StudSplit";

        public string GroupName { get; set; }

        public string DisplayName { get; set; }

        public bool IsVisible { get; set; } = true;

        public StudType StudsType { get; set; } = StudType.RegularStud;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
