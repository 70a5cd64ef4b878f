/*
 * Backs a category combo box whose selection lives on the tagging rule rather than in the view
 * model. Construction builds display items for the allowed categories, sorts them by name and
 * ensures a valid selection. Each selection change writes to the rule and publishes a
 * parameterless event so subscribers can refresh.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public class FilterParametersCategoryComboboxVm : ComboBoxVm<BuiltInCategory>
{
    private readonly IRuleTaggingMeasure _rule;
    private readonly IEventAggregator _eventAggregator;

    public FilterParametersCategoryComboboxVm(IRuleTaggingMeasure rule, IEventAggregator eventAggregator)
    {
        _rule = rule;
        _eventAggregator = eventAggregator;
        Init();
    }

    private void Init()
    {
        AvailableItems = new ObservableCollection<DisplayModel<BuiltInCategory>>();

        foreach (var bic in GetAvailableCategories())
        {
            AvailableItems.Add(
                new DisplayModel<BuiltInCategory>(
                    bic.ToString(),
                    LabelUtils.GetLabelFor(bic),
                    bic));
        }

        AvailableItems = new ObservableCollection<DisplayModel<BuiltInCategory>>(
            AvailableItems.OrderBy(x => x.Name));

        // If the rule's category is not in the list, the first item by name is chosen. That setter
        // call writes the rule and publishes the event during construction. An empty list leaves
        // the rule unchanged.
        if (AvailableItems.Any() &&
            AvailableItems.All(x => x.Value != CurrentItem))
        {
            CurrentItem = AvailableItems.FirstOrDefault().Value;
        }
    }

    public override BuiltInCategory CurrentItem
    {
        get => _rule.FilterParameterCategory;
        set
        {
            _rule.FilterParameterCategory = value;
            // The event is published before OnPropertyChanged, so subscribers already read the new
            // value from the rule.
            _eventAggregator.GetEvent<CategoriesForParametersChangedEvent>().Publish();
            OnPropertyChanged();
        }
    }

    private IEnumerable<BuiltInCategory> GetAvailableCategories()
    {
        var availableList = new List<BuiltInCategory>(FilterParametersSettings.AvailableCategoriesForMultiCategoryRules);
        availableList.AddRange(FilterParametersSettings.AvailableCategoriesForMultiCategoryRules2023Onwards);

        // Smart tag rules drop the categories listed as unsupported duplicating families.
        if (_rule is Classes.WorkShop.SmartTags.TaggingRule)
        {
            availableList = availableList
                .Except(FilterParametersSettings.SmartTagsSystemUnsupportedDuplicatingFamilyCategories)
                .ToList();
        }

        // Face or host point based rules, and rules without multi-category filters, keep the whole
        // list. All other rules also exclude the categories that smart dimensions exclude.
        if (_rule.IsFaceOrHostPointBasedDetails() || !_rule.IsMultiCategoryFiltersAvailable())
        {
            return availableList.ToList();
        }

        return availableList.Where(bic =>
            !DefaultMeasureConfigurationFactory.SmartDimensionsExcludedCategoriesFromAllModelCategories.Contains(bic));
    }
}
