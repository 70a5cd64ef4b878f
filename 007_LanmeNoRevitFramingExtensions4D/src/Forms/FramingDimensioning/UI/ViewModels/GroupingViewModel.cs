/*
 * Holds the grouping settings of one measure configuration and the dimension groups a user can
 * pick from, exposing both as bindable properties that raise change notifications.
 * ChangeGroupingConfig installs a new configuration, loads the groups for a category, optionally
 * passes them through a caller's filter, re-resolves each group slot's SelectedModel against that
 * list and only then publishes the list. IsExpandedUI is a view flag that no other member reads.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public class GroupingViewModel : ViewModelBaseForDetails
{
    private IEnumerable<DisplayModel> _dimensionGroups;
    private GroupingConfigurationWrapper _groupingConfig;

    private bool _isExpandedUI;

    public bool IsExpandedUI
    {
        get => _isExpandedUI;
        set
        {
            _isExpandedUI = value;
            OnPropertyChanged(nameof(IsExpandedUI));
        }
    }

    public GroupingConfigurationWrapper GroupingConfig
    {
        get => _groupingConfig;
        set
        {
            _groupingConfig = value;
            OnPropertyChanged(nameof(GroupingConfig));
        }
    }

    public IEnumerable<DisplayModel> DimensionGroups
    {
        get => _dimensionGroups;
        set
        {
            _dimensionGroups = value;
            OnPropertyChanged(nameof(DimensionGroups));
        }
    }

    /// <summary>
    /// groupingConfig and its DimensionGroups array must be non-null because the loop reads Length.
    /// When a filter is given, its result replaces the repository list as the available groups.
    /// </summary>
    public void ChangeGroupingConfig(GroupingConfigurationWrapper groupingConfig,
        IGetRepositoryWithCategoryAndId<DisplayModel> groupRepository, long categoryId,
        Func<List<DisplayModel>, List<DisplayModel>> additionalFilterOutGroupsItems = null)
    {
        // The groups go into the field rather than the property, so no DimensionGroups
        // notification fires until every slot has been resolved against the new list. The property
        // set at the end raises that notification once.
        GroupingConfig = groupingConfig;
        //Get available grouping items
        if (additionalFilterOutGroupsItems != null)
            _dimensionGroups = additionalFilterOutGroupsItems(groupRepository.GetForCatagory(categoryId));
        else
            _dimensionGroups = groupRepository.GetForCatagory(categoryId);
        //Select the correct items if they aren't already set
        for (var idx = 0; idx < GroupingConfig.DimensionGroups.Length; idx++)
            GroupingConfig.DimensionGroups[idx].SelectedModel = LoadDimensionDisplayModels(groupRepository,
                _dimensionGroups, GroupingConfig.DimensionGroups[idx].SelectedModel);
        //Make the combo boxes display the new available groups
        DimensionGroups = _dimensionGroups;
    }
}
