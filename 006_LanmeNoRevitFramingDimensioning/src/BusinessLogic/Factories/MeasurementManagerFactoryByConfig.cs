/*
 * Builds a MeasurementManager for whichever view the provider returns when Create is called. The
 * manager gets that view's right and up directions and three sorters. Each sorter takes a base
 * offset from the settings, a fixed 1 and the view scale.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;

public class MeasurementManagerFactoryByConfig : IFactory<MeasurementManager, MeasureConfigurationSettings>
{
    private IProvider<View> _viewProvider;

    public MeasurementManagerFactoryByConfig(IProvider<View> viewProvider)
    {
        this._viewProvider = viewProvider;
    }

    public MeasurementManager Create(MeasureConfigurationSettings settings)
    {
        // The view is read once, so all three sorters and the manager use the same view and scale.
        var currentViewProvider = _viewProvider.Provide();

        var horizontalSorter = new MeasurementSorter(settings.HorizontalDimensionBaseOffset, 1,
            currentViewProvider.Scale);

        var verticalSorter = new MeasurementSorter(settings.VerticalDimensionBaseOffset, 1,
            currentViewProvider.Scale);

        // The leader-line sorter reuses the horizontal base offset, so changing
        // HorizontalDimensionBaseOffset moves both the horizontal and the leader-line dimensions.
        var leaderLineSorter = new MeasurementSorter(settings.HorizontalDimensionBaseOffset, 1,
            currentViewProvider.Scale);

        return new MeasurementManager(currentViewProvider.RightDirection, currentViewProvider.UpDirection,
            horizontalSorter, verticalSorter, leaderLineSorter, currentViewProvider);
    }
}
