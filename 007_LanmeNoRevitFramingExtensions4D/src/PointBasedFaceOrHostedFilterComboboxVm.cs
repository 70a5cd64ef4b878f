/*
 * Offers a combo-box choice between all elements, face-based elements only and hosted elements
 * only for a filter configuration. The chosen value is read and written directly on that
 * configuration, not kept in a copy. The item list is built once at construction. The box stays
 * hidden until SetVisibility shows it, and it stays hidden while the smart-dimensions proficiency
 * level is Basic.
 */
using LanmeNo.CommonControls;
using LanmeNo.CommonControls.UI;
using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using Revit = Autodesk.Revit;
using Mui = Ac.Mui;

public class PointBasedFaceOrHostedFilterComboboxVm : ComboBoxVm<PointFaceOrHostBasedFilter>
{
    /// <summary>
    /// The filter configuration that holds the selection. CurrentItem reads and writes it, and only
    /// the model-taking constructor assigns it.
    /// </summary>
    private readonly FilterElementsConfiguration Model;
    public PointBasedFaceOrHostedFilterComboboxVm(FilterElementsConfiguration model)
    {
        Model = model;
        Init();
    }
    public PointBasedFaceOrHostedFilterComboboxVm()
    {
        Init();
    }
    private void Init()
    {
        // Each entry pairs the enum name as its key, a localized caption and the enum value, and
        // the list order All, FaceBased, Hosted is the order shown. Captions are fetched once
        // here, so an existing instance keeps the captions of the language active when it was
        // built.
        AvailableItems = new ObservableCollection<DisplayModel<PointFaceOrHostBasedFilter>>()
        {
            new DisplayModel<PointFaceOrHostBasedFilter>(PointFaceOrHostBasedFilter.AllPoints.ToString(), Mui.Localization.GetString("globalCaptionAll"), PointFaceOrHostBasedFilter.AllPoints),
            new DisplayModel<PointFaceOrHostBasedFilter>(PointFaceOrHostBasedFilter.OnlyFaceBased.ToString(), Mui.Localization.GetString("globalCaptionOnlyFaceBased"), PointFaceOrHostBasedFilter.OnlyFaceBased),
            new DisplayModel<PointFaceOrHostBasedFilter>(PointFaceOrHostBasedFilter.OnlyHosted.ToString(), Mui.Localization.GetString("globalCaptionOnlyHosted"), PointFaceOrHostBasedFilter.OnlyHosted)
        };
    }
    /// <summary>
    /// There is no backing field. The getter reads Model.FaceOrHostBasedFilter each time, and the
    /// setter writes it there and always raises PropertyChanged, even when the value is unchanged.
    /// Selecting FaceBased therefore updates the configuration immediately.
    /// </summary>
    public override PointFaceOrHostBasedFilter CurrentItem { get => Model.FaceOrHostBasedFilter; set { Model.FaceOrHostBasedFilter = value; OnPropertyChanged(); } }


    #region VISIBILITY
    /// <summary>
    /// Starts as Collapsed, so the box is hidden until SetVisibility passes Visible.
    /// </summary>
    private Visibility _isVisible = Visibility.Collapsed;
    public Visibility IsVisible
    {
        // The proficiency check wins over the stored value: at the Basic level the result is
        // Collapsed even after SetVisibility(Visible), and at any other level the stored value is
        // returned. The stored value is kept, so it shows again if the level is not Basic when the
        // getter is next read.
        get
        {
            if (GLOBAL_SETTINGS.UserProficiencySmartDimensions == UserProficiencyLevel.Basic)
            {
                return Visibility.Collapsed;
            }
            return _isVisible;
        }
        // Private, so SetVisibility is the only way to change it. SetProperty raises the change
        // notification for IsVisible only when the value actually changes.
        private set => SetProperty(ref _isVisible, value);
    }

    /// <summary>
    /// Callers pass the visibility they want, and the Basic-level rule in the getter still applies
    /// on top of it.
    /// </summary>
    public void SetVisibility(Visibility visibility)
    {
        IsVisible = visibility;
    }
    #endregion
}
