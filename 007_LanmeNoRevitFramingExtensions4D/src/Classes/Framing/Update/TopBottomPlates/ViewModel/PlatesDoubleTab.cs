/*
 * Defines the settings tab that holds the top or bottom plate sub-tabs; it is visible, starts with
 * an empty parameter list, and keeps the stud type it was built for.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;

public class PlatesDoubleTab : DoubleTabOpeningRuleParameterProviderBase
{
    public PlatesDoubleTab(StudType studType) : base(KingSimpleAndCustomVm.GetNonExistingElementBelongs())
    {
        IsVisible = true;
        GroupName = "PlatesDoubleTab";
        StudsType = studType;
        RuleParameters = new ObservableCollectionEx<Forms.RP.RuleParameterExtended>();
    }
}
