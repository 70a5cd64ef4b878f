/*
 * A rule as the dimensioning window's tree and tabs show it: a tree node holds either one rule or
 * the rules of one category/group (its inner rules, one tab each, which can be added, removed and
 * reordered). The wrapper holds the rule's view tabs, nearest-element tab and common details as
 * wrappers, and writes the edited host filter back to the rule before the configuration is saved.
 * It carries the namespace of 006's plainer MeasureRuleWrapper, which the window's files name; this
 * part's copy is the one they build against (006 keeps its own for its own view model).
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers
{
    public partial class MeasureRuleWrapper : LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base.ModelWrapper<MeasureRule>
    {
        private readonly bool _displayFullTextNoteSettings;

        public MeasureRuleWrapper(MeasureRule model, bool displayFullTextNoteSettings) : base(model)
        {
            _displayFullTextNoteSettings = displayFullTextNoteSettings;
            InitializeComplex();
        }

        /// <summary>A node of several rules: the first stands for the node, each is an inner rule.</summary>
        public MeasureRuleWrapper(List<MeasureRule> rules, bool displayFullTextNoteSettings)
            : this(rules.First(), displayFullTextNoteSettings)
        {
            InnerMeasureRules = rules.Select(r => new MeasureRuleWrapper(r, displayFullTextNoteSettings)).ToList();
        }

        public long Category => GetValue<long>();

        public bool IsPointBased => GetValue<bool>();

        public List<MeasureRuleWrapper> InnerMeasureRules { get; private set; }

        public IEnumerable<MeasureDetailsWrapper> MeasureDetails { get; private set; }

        public MeasureNearDetailsWrapper NearDetails { get; private set; }

        public CommonMeasureDetailsWrapper CommonMeasureDetails { get; private set; }

        public bool IsNestedRule()
        {
            return InnerMeasureRules != null;
        }

        public List<MeasureRule> GetRules()
        {
            return IsNestedRule() ? InnerMeasureRules.Select(r => r.Model).ToList() : new List<MeasureRule> { Model };
        }

        public void AddRule(MeasureRule rule, bool displayFullTextNoteSettings)
        {
            if (InnerMeasureRules == null)
                InnerMeasureRules = new List<MeasureRuleWrapper>();

            InnerMeasureRules.Add(new MeasureRuleWrapper(rule, displayFullTextNoteSettings));
            OnPropertyChanged(nameof(InnerMeasureRules));
        }

        public void RemoveRule(MeasureRule rule)
        {
            if (InnerMeasureRules != null && InnerMeasureRules.RemoveAll(r => r.Model == rule) > 0)
                OnPropertyChanged(nameof(InnerMeasureRules));
        }

        /// <summary>The host filter edited in the common details tab goes back to the rule (each inner rule's to its own).</summary>
        public void SaveFilters()
        {
            if (IsNestedRule())
            {
                InnerMeasureRules.ForEach(r => r.SaveFilters());
                return;
            }

            if (CommonMeasureDetails.FilterSetVm != null)
                Model.CommonDetails.HostFilter = RecursiveFilterSetModel.BuildModel(CommonMeasureDetails.FilterSetVm);
        }

        private void InitializeComplex()
        {
            MeasureDetails = Model.MeasureDetails.Select(m => new MeasureDetailsWrapper(m)).ToList();
            NearDetails = Model.MeasureNearDetails == null ? null : new MeasureNearDetailsWrapper(Model.MeasureNearDetails);
            CommonMeasureDetails = new CommonMeasureDetailsWrapper(Model.CommonDetails, Model.MeasureDetails.Count() > 1);
        }
    }
}
