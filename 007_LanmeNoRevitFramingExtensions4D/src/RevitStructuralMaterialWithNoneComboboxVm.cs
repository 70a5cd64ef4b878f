/*
 * Offers a combo-box choice of the structural material a rule's elements must have, or None to
 * measure elements of any material, for a filter configuration. The choice is read and written
 * directly on the configuration's FilterByStructuralMaterialType (-1 for None, else the Revit
 * StructuralMaterialType as int). The box stays hidden until SetVisibility shows it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Mui = Ac.Mui;

public class RevitStructuralMaterialWithNoneComboboxVm : ComboBoxVm<int>
{
    private const int None = -1;

    private readonly FilterElementsConfiguration Model;

    public RevitStructuralMaterialWithNoneComboboxVm(FilterElementsConfiguration model)
    {
        Model = model;
        Init();
    }

    public RevitStructuralMaterialWithNoneComboboxVm()
    {
        Init();
    }

    private void Init()
    {
        AvailableItems = new ObservableCollection<DisplayModel<int>>(
            new[] { new DisplayModel<int>(None.ToString(), Mui.Localization.GetString("globalCaptionNone", "None"), None) }
                .Concat(Enum.GetValues(typeof(StructuralMaterialType)).Cast<StructuralMaterialType>()
                    .Select(m => new DisplayModel<int>(((int)m).ToString(), m.ToString(), (int)m))));
    }

    public override int CurrentItem
    {
        get => Model.FilterByStructuralMaterialType;
        set { Model.FilterByStructuralMaterialType = value; OnPropertyChanged(); }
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
