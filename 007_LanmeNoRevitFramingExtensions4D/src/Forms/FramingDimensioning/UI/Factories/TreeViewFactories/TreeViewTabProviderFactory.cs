/*
 * Builds the tabs of a node of the dimensioning rules tree. A rule's tabs show its common settings,
 * one tab per view it has details for and the nearest-element tab when it has those details; their
 * Data are the panels of the rule view model the factory was given, which follows the selected
 * rule. A node of rules sharing their category and group gets one tab per rule, in the rules'
 * order, each holding that rule's tabs drawn from the rule view model's inner view model at the
 * same index (made as needed).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories
{
    public class TreeViewTabProviderFactory
    {
        public const string CommonDetailsTag = "CommonMeasureDetailsTemplate";
        public const string MeasureDetailsTag = "MeasureDetailsTemplate";
        public const string NearestDetailsTag = "NearestMeasureDetailsTemplate";
        public const string NestedRuleTag = "NestedMeasureRuleTemplate";

        private readonly MeasureRuleViewModel _measureRuleViewModel;
        private readonly Func<MeasureRuleViewModel> _createInnerMeasureRuleViewModel;

        public TreeViewTabProviderFactory(MeasureRuleViewModel measureRuleViewModel, Func<MeasureRuleViewModel> createInnerMeasureRuleViewModel)
        {
            _measureRuleViewModel = measureRuleViewModel;
            _createInnerMeasureRuleViewModel = createInnerMeasureRuleViewModel;
        }

        /// <summary>The tabs of a single rule.</summary>
        public IEnumerable<ITreeViewTabProvider> Create(MeasureRule rule)
        {
            return CreateRuleTabs(_measureRuleViewModel, rule);
        }

        /// <summary>One tab per rule, each holding that rule's tabs.</summary>
        public IEnumerable<ITreeViewTabProvider> Create(IEnumerable<MeasureRule> rules)
        {
            return rules.Select((rule, index) => (ITreeViewTabProvider)new TreeViewTabViewModel(
                new NestedTreeViewTabModel(CreateRuleTabs(GetInnerViewModel(index), rule)), rule.DisplayName)
            {
                Rule = rule,
                TAG = NestedRuleTag
            }).ToList();
        }

        /// <summary>The tabs a node of rules sharing their category and group starts with.</summary>
        public IEnumerable<ITreeViewTabProvider> CreateTabProviders(IEnumerable<MeasureRule> rules)
        {
            return Create(rules);
        }

        private MeasureRuleViewModel GetInnerViewModel(int index)
        {
            _measureRuleViewModel.InnerMeasureRules ??= new List<MeasureRuleViewModel>();
            while (_measureRuleViewModel.InnerMeasureRules.Count <= index)
            {
                _measureRuleViewModel.InnerMeasureRules.Add(_createInnerMeasureRuleViewModel());
            }
            return _measureRuleViewModel.InnerMeasureRules[index];
        }

        private static List<ITreeViewTabProvider> CreateRuleTabs(MeasureRuleViewModel viewModel, MeasureRule rule)
        {
            var tabs = new List<ITreeViewTabProvider>
            {
                CreateTab(viewModel.CommonDetailsViewModel, Localization.GetString("labelCommon", "Common"), CommonDetailsTag, rule)
            };

            foreach (var details in rule.MeasureDetails ?? new MeasureDetails[0])
            {
                var detailsViewModel = GetDetailsViewModel(viewModel, details.ViewType);
                if (detailsViewModel != null)
                {
                    tabs.Add(CreateTab(detailsViewModel, GetViewTypeCaption(details.ViewType), MeasureDetailsTag, rule));
                }
            }

            if (rule.MeasureNearDetails != null)
            {
                tabs.Add(CreateTab(viewModel.NearestViewModel, GetViewTypeCaption(ElementViewType.NearestElement), NearestDetailsTag, rule));
            }

            return tabs;
        }

        private static MeasureDetailsViewModel GetDetailsViewModel(MeasureRuleViewModel viewModel, ElementViewType viewType)
        {
            switch (viewType)
            {
                case ElementViewType.Horizontal: return viewModel.HorizontalViewModel;
                case ElementViewType.Vertical: return viewModel.VerticalViewModel;
                case ElementViewType.Section: return viewModel.SectionViewModel;
                case ElementViewType.Diagonal: return viewModel.DiagonalViewModel;
                case ElementViewType.ParallelSection: return viewModel.ParallelSectionViewModel;
                default: return null;
            }
        }

        private static string GetViewTypeCaption(ElementViewType viewType)
        {
            switch (viewType)
            {
                case ElementViewType.Horizontal: return Localization.GetString("labelHorizontal", "Horizontal");
                case ElementViewType.Vertical: return Localization.GetString("labelVertical", "Vertical");
                case ElementViewType.Section: return Localization.GetString("labelSection", "Section");
                case ElementViewType.Diagonal: return Localization.GetString("labelDiagonal", "Diagonal");
                case ElementViewType.ParallelSection: return Localization.GetString("labelParallelSection", "Parallel Section");
                default: return Localization.GetString("labelNearestElement", "Nearest Element");
            }
        }

        private static TreeViewTabViewModel CreateTab(object data, string displayName, string tag, MeasureRule rule)
        {
            return new TreeViewTabViewModel(data, displayName)
            {
                Rule = rule,
                TAG = tag
            };
        }
    }
}
