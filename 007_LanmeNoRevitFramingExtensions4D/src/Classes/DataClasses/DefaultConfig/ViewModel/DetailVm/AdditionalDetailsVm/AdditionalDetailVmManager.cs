/*
 * Keeps the additional-detail view models shown behind numbered settings tabs, and hands them the
 * shared document, length format, hole data and configuration type.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using HoleResult = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    public class AdditionalDetailVmManager
    {
        private Document _doc;
        private string _lengthFormat;
        private HoleResult _globalHoles;
        private ConfigurationType _ct;
        public List<AdditionalDetailsVM> ViewModels = new List<AdditionalDetailsVM>();

        public void Add(AdditionalDetailsVM model)
        {
            ViewModels.Add(model);
        }

        /// <summary>
        /// This overload is the only place the shared fields are set, so it must run before the
        /// single-model overload. If that overload is called first, it passes default values to the
        /// view model.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, HoleResult globalHoles, ConfigurationType ct)
        {
            _ct = ct;
            _globalHoles = globalHoles;
            _lengthFormat = lengthFormat;
            _doc = doc;
            ViewModels.ForEach(CreateRuleParameters);
        }

        public void CreateRuleParameters(AdditionalDetailsVM vm)
        {
            vm.CreateRuleParameters(_doc, _lengthFormat, _globalHoles, _ct);
        }

        /// <summary>
        /// Names follow list position: the localized additional-details caption, plus the numeral
        /// for the one-based index when NoggingInfoVM returns one that is not blank.
        /// </summary>
        public void UpdateNames()
        {
            var additionalDetailTabName = Localization.GetString("globalCaptionAdditionalDetailsTab");
            for (int index = 0; index < ViewModels.Count; index++)
            {
                var vm = ViewModels[index];
                var detailTabName = additionalDetailTabName;
                var romanNumberFromIndexSkipFirst = NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(index + 1);
                if (!string.IsNullOrWhiteSpace(romanNumberFromIndexSkipFirst))
                {
                    detailTabName = detailTabName + " " + romanNumberFromIndexSkipFirst;
                }

                vm.DisplayName = detailTabName;
            }
        }
        /// <summary>
        /// Takes the document for each call rather than the one stored by CreateRuleParameters.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            ViewModels.ForEach(vm => vm.UpdateFromRuleParameters(doc));
        }
    }
}
