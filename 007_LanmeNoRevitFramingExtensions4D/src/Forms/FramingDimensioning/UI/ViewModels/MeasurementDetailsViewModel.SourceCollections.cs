using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

/// <summary>
/// What a measurement tab offers to choose from: the sides a dimension line may go to, the sides of
/// the element it measures (by rule, view and measurement type) and how it joins the total.
/// </summary>
public partial class MeasurementDetailsViewModel
{
    private void InitializeSourceCollections()
    {
        HorizontalSides = (HorizontalDirection[])Enum.GetValues(typeof(HorizontalDirection));
        VerticalSides = MeasurementVerticalSides;
        MeasureSidesByView = CreateMeasureSidesByView();

        var addToTotalModes = Enum.GetValues(typeof(AddTotalMeasurementMode)).Cast<AddTotalMeasurementMode>()
            .Where(m => m != AddTotalMeasurementMode.Unspecified)
            .Select(m => new DisplayModel<AddTotalMeasurementMode>(m.ToString(), m.ToString(), m))
            .ToList();
        AllAddToTotalMeasurementModes = Enum.GetValues(typeof(MeasurementType)).Cast<MeasurementType>()
            .ToDictionary(t => t, t => (IEnumerable<DisplayModel<AddTotalMeasurementMode>>)addToTotalModes);
    }

    /// <summary>The sides a horizontal dimension line of one measurement goes to (Up and Down are for totals).</summary>
    internal static readonly VerticalDirection[] MeasurementVerticalSides =
    {
        VerticalDirection.Bottom,
        VerticalDirection.Top,
        VerticalDirection.ByElement,
        VerticalDirection.ByMeasure,
        VerticalDirection.BottomByMeasure,
        VerticalDirection.TopByMeasure,
    };

    /// <summary>
    /// The element sides every view and measurement type offers: rebar by its center line, other
    /// categories by their faces, location line, model lines and reference planes, narrowed per rule
    /// by MeasureSidesProviderNoModelLinesForNotFamilyInstanceByRule.
    /// </summary>
    internal static IReadOnlyDictionary<ElementViewType, IDictionary<MeasurementType, IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>>>
        CreateMeasureSidesByView()
    {
        var provider = new MeasureSidesProviderNoModelLinesForNotFamilyInstanceByRule(
            new Dictionary<long, MeasureSide[]>
            {
                { (long)BuiltInCategory.OST_Rebar, new[] { MeasureSide.RebarCenter, MeasureSide.Left, MeasureSide.Right } },
            },
            MeasureSide.Left,
            MeasureSide.Right,
            MeasureSide.LocationLine,
            MeasureSide.ReferenceLines,
            MeasureSide.MostOutsideReferencePlanes,
            MeasureSide.CenterReferencePlanes,
            MeasureSide.LeftReferencePlane,
            MeasureSide.RightReferencePlane,
            MeasureSide.BottomReferencePlane,
            MeasureSide.TopReferencePlane,
            MeasureSide.SdimReferencePlane);

        return Enum.GetValues(typeof(ElementViewType)).Cast<ElementViewType>().ToDictionary(
            v => v,
            v => (IDictionary<MeasurementType, IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>>)
                Enum.GetValues(typeof(MeasurementType)).Cast<MeasurementType>()
                    .ToDictionary(t => t, t => (IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>)provider));
    }
}
