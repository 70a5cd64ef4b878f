/*
 * Offers a combo-box choice of how shared nested family instances are measured: each on its own,
 * or together with the instance they are nested in. The choice is read and written directly on the
 * rule's nested-elements configuration. The box stays hidden until SetVisibility shows it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

public class NestedElementsFilteringComboboxVm : ComboBoxVm<NestedElementsFiltering>
{
    private readonly FilterNestedElementsConfiguration Model;

    public NestedElementsFilteringComboboxVm(FilterNestedElementsConfiguration model)
    {
        Model = model;
        Init();
    }

    public NestedElementsFilteringComboboxVm()
    {
        Init();
    }

    private void Init()
    {
        AvailableItems = new ObservableCollection<DisplayModel<NestedElementsFiltering>>(
            Enum.GetValues(typeof(NestedElementsFiltering)).Cast<NestedElementsFiltering>()
                .Select(v => new DisplayModel<NestedElementsFiltering>(v.ToString(), v.ToString(), v)));
    }

    public override NestedElementsFiltering CurrentItem
    {
        get => Model.NestedElementsMeasurementType;
        set { Model.NestedElementsMeasurementType = value; OnPropertyChanged(); }
    }

    private Visibility _isVisible = Visibility.Collapsed;
    public Visibility IsVisible
    {
        get => _isVisible;
        private set => SetProperty(ref _isVisible, value);
    }

    public void SetVisibility(Visibility visibility)
    {
        IsVisible = visibility;
    }
}
