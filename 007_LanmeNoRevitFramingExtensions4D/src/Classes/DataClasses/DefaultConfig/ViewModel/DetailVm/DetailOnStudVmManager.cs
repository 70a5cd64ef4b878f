/*
 * Two managers hold the detail view models shown as settings tabs: one list for details on studs
 * and one for details on plates. Each manager takes the document, length format, global hole data
 * and configuration type once, in its constructor, and passes them to every view model in
 * CreateRuleParameters. UpdateFromRuleParameters instead uses the document given at call time.
 * CreateVm only builds a view model; the caller must Add it and, if it joins after the bulk call,
 * run the single-model CreateRuleParameters. UpdateNames retitles the tabs by their list position.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using HoleResult = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    public class DetailOnStudVmManager
    {
        private Document _doc;
        private string _lengthFormat;
        private HoleResult _globalHoles;
        private ConfigurationType _ct;
        /// <summary>
        /// This list is public and grows in Add order, and that order sets the numbering in
        /// UpdateNames.
        /// </summary>
        public List<VerticalHolesElementVM> ViewModels = new List<VerticalHolesElementVM>();

        public DetailOnStudVmManager(Document doc, string lengthFormat, HoleResult globalHoles, ConfigurationType ct)
        {
            _ct = ct;
            _globalHoles = globalHoles;
            _lengthFormat = lengthFormat;
            _doc = doc;
        }

        public void Add(VerticalHolesElementVM model)
        {
            ViewModels.Add(model);
        }

        public void CreateRuleParameters()
        {
            // Uses the values fixed at construction, so every model gets the same document and
            // configuration type.
            ViewModels.ForEach(vm => vm.CreateRuleParameters(_doc, _lengthFormat, _globalHoles, _ct));
        }

        public void CreateRuleParameters(VerticalHolesElementVM vm)
        {
            vm.CreateRuleParameters(_doc, _lengthFormat, _globalHoles, _ct);
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            ViewModels.ForEach(vm => vm.UpdateFromRuleParameters(doc));
        }

        public VerticalHolesElementVM CreateVm(VerticalHolesInfo settings)
        {
            // Both flags are fixed to true here, whereas the plate manager lets the caller pass
            // them.
            return new VerticalHolesElementVM(settings, _ct, true, true, string.Empty, null);
        }

        /// <summary>
        /// Each tab gets the localized details caption plus the numeral NoggingInfoVM returns for
        /// its one-based position. When that numeral is blank or whitespace, the caption stands
        /// alone.
        /// </summary>
        public void UpdateNames()
        {
            var detailName = Localization.GetString("globalCaptionDetails");
            for (int index = 0; index < ViewModels.Count; index++)
            {
                var vm = ViewModels[index];
                var detailTabName = detailName;
                var romanNumberFromIndexSkipFirst = NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(index + 1);
                if (!string.IsNullOrWhiteSpace(romanNumberFromIndexSkipFirst))
                {
                    detailTabName = detailTabName + " " + romanNumberFromIndexSkipFirst;
                }

                vm.DisplayName = detailTabName;
            }
        }
    }

    public class DetailsOnPlateVmManager
    {
        private readonly Document _doc;
        private readonly string _lengthFormat;
        private readonly HoleResult _globalHoles;
        private readonly ConfigurationType _ct;
        /// <summary>
        /// The same ordering rule as the stud list applies: position drives the tab numeral.
        /// </summary>
        public List<VerticalHolesElementVM> ViewModels = new List<VerticalHolesElementVM>();

        public DetailsOnPlateVmManager(Document doc, string lengthFormat, HoleResult globalHoles, ConfigurationType ct)
        {
            _ct = ct;
            _globalHoles = globalHoles;
            _lengthFormat = lengthFormat;
            _doc = doc;
        }

        public void Add(VerticalHolesElementVM model)
        {
            ViewModels.Add(model);
        }

        public void CreateRuleParameters()
        {
            ViewModels.ForEach(vm => vm.CreateRuleParameters(_doc, _lengthFormat, _globalHoles, _ct));
        }

        public void CreateRuleParameters(VerticalHolesElementVM vm)
        {
            vm.CreateRuleParameters(_doc, _lengthFormat, _globalHoles, _ct);
        }

        public VerticalHolesElementVM CreateVm(VerticalHolesInfo settings, bool isDetail, bool isDetailOnStud)
        {
            return new VerticalHolesElementVM(settings, _ct, isDetail, isDetailOnStud, string.Empty, null);
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            ViewModels.ForEach(vm => vm.UpdateFromRuleParameters(doc));
        }

        /// <summary>
        /// Naming works as in the stud manager, but the base caption comes from the caller rather
        /// than from localization.
        /// </summary>
        public void UpdateNames(string additionalDetailTabName)
        {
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
    }
}
