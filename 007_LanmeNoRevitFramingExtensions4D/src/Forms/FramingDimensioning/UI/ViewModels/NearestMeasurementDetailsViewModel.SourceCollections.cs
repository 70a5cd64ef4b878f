using System;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

/// <summary>
/// What a nearest-element measurement offers to choose from: the sides its dimension line may go to,
/// where to look for the nearest element and the sides of the element it measures.
/// </summary>
public partial class NearestMeasurementDetailsViewModel
{
    private void InitializeSourceCollections()
    {
        HorizontalSides = (HorizontalDirection[])Enum.GetValues(typeof(HorizontalDirection));
        VerticalSides = MeasurementDetailsViewModel.MeasurementVerticalSides;
        SearchNearestDirections = (SearchForNearestDirection[])Enum.GetValues(typeof(SearchForNearestDirection));
        MeasureSidesByView = MeasurementDetailsViewModel.CreateMeasureSidesByView();
    }
}
