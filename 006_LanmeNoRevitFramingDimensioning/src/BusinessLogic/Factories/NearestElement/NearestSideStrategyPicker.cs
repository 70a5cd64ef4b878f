/*
 * Chooses which side of a nearby element a dimension should measure to, and turns that choice into
 * a measurement strategy. PickStrategy asks PickSimpleSide for a side, then passes it with the
 * settings to the supplied NearestElementMeasurementStrategyFactory, always with the horizontal
 * view type. The side comes from two fixed lookup tables: the outer key is either the search mode
 * or the side already recorded on the near element, and the inner key is the element's built-in
 * category. Anything the tables do not cover keeps the side it already had.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;

public class NearestSideStrategyPicker
{
    /// <summary>
    /// Lookup for the Center search mode. Every listed category maps to its location line, and
    /// PickSimpleSide reads the Center entry of this table.
    /// </summary>
    private Dictionary<SearchForNearestSide,Dictionary<BuiltInCategory,MeasureSide>> _hellper = new Dictionary<SearchForNearestSide, Dictionary<BuiltInCategory, MeasureSide>>()
    { 

            { SearchForNearestSide.Center, new Dictionary<BuiltInCategory, MeasureSide>()
            {
                { BuiltInCategory.OST_Walls,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_Floors,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_Ceilings,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_Roofs,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_Parts,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_StructuralFraming,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_StructuralColumns,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_Levels,  MeasureSide.LocationLine },
                { BuiltInCategory.OST_Grids,  MeasureSide.LocationLine },
            } },
            { SearchForNearestSide.NearestSide ,new Dictionary<BuiltInCategory, MeasureSide>()
            {
                { BuiltInCategory.OST_Walls, MeasureSide.LocationLine },
                { BuiltInCategory.OST_Floors, MeasureSide.LocationLine },
                { BuiltInCategory.OST_Ceilings, MeasureSide.LocationLine },
                { BuiltInCategory.OST_Roofs, MeasureSide.LocationLine },
                { BuiltInCategory.OST_Parts, MeasureSide.LocationLine },
                { BuiltInCategory.OST_StructuralFraming, MeasureSide.LocationLine },
                { BuiltInCategory.OST_StructuralColumns, MeasureSide.LocationLine },
                { BuiltInCategory.OST_Levels, MeasureSide.LocationLine },
                { BuiltInCategory.OST_Grids, MeasureSide.LocationLine },
            } }
        };
    /// <summary>
    /// Keyed by the side recorded on the near element. This table swaps Left and Right for solid
    /// elements such as walls, floors, roofs, parts, framing and columns, while levels and grids
    /// map to their location line. Only Left and Right are outer keys, so a recorded LocationLine
    /// side finds no entry here.
    /// </summary>
    private Dictionary<MeasureSide, Dictionary<BuiltInCategory, MeasureSide>> nearestSideMap = new Dictionary<MeasureSide, Dictionary<BuiltInCategory, MeasureSide>>()
    {
        {
            MeasureSide.Left,new Dictionary<BuiltInCategory, MeasureSide>()
            {
                { BuiltInCategory.OST_Walls,MeasureSide.Right},
                { BuiltInCategory.OST_Floors, MeasureSide.Right },
                { BuiltInCategory.OST_Ceilings, MeasureSide.Right },
                { BuiltInCategory.OST_Roofs, MeasureSide.Right },
                { BuiltInCategory.OST_Parts, MeasureSide.Right },
                { BuiltInCategory.OST_StructuralFraming, MeasureSide.Right },
                { BuiltInCategory.OST_StructuralColumns,MeasureSide.Right},
                { BuiltInCategory.OST_Levels,MeasureSide.LocationLine},
                { BuiltInCategory.OST_Grids, MeasureSide.LocationLine },
            }
        },
        {
            MeasureSide.Right,new Dictionary<BuiltInCategory, MeasureSide>()
            {
                { BuiltInCategory.OST_Walls, MeasureSide.Left },
                { BuiltInCategory.OST_Floors, MeasureSide.Left },
                { BuiltInCategory.OST_Ceilings, MeasureSide.Left },
                { BuiltInCategory.OST_Roofs,  MeasureSide.Left },
                { BuiltInCategory.OST_Parts, MeasureSide.Left },
                { BuiltInCategory.OST_StructuralFraming, MeasureSide.Left },
                { BuiltInCategory.OST_StructuralColumns, MeasureSide.Left },
                { BuiltInCategory.OST_Levels, MeasureSide.LocationLine},
                { BuiltInCategory.OST_Grids,MeasureSide.LocationLine },
            }
        },
    };

    /// <summary>
    /// The view type is fixed to Horizontal whatever the element's orientation, so only the
    /// measured side differs between the strategies built here.
    /// </summary>
    public IMeasurementStrategy PickStrategy(MeasureAndSide nearToMainElement, NearestElementMeasurementDetails settings, NearestElementMeasurementStrategyFactory strategyFactory)
    {
        var side = PickSimpleSide(nearToMainElement, settings);
        var type =ElementViewType.Horizontal;
        return strategyFactory.Create(type, settings, side);
    }

    private MeasureSide PickSimpleSide(MeasureAndSide nearToMainElement, NearestElementMeasurementDetails settings)
    {
        // The near element's instance category is turned into a built-in category, which is the
        // inner key of both lookup tables.
        var bic = nearToMainElement.Measure.Element.Instance.Category.Id.GetBuiltInCategory();
        if (settings.MeasureNearestSide == SearchForNearestSide.NearestSide)
        {
            // Both keys are checked so that an unlisted side or category drops to the fallback
            // instead of throwing KeyNotFoundException. Example: a wall recorded as Left returns
            // Right, a grid recorded as Right returns LocationLine, and a column recorded as
            // LocationLine has no outer key and falls through unchanged.
            if (nearestSideMap.ContainsKey(nearToMainElement.SimpleSide) && nearestSideMap[nearToMainElement.SimpleSide].ContainsKey(bic))
            {
                return nearestSideMap[nearToMainElement.SimpleSide][bic];
            }
        }
        else if (settings.MeasureNearestSide == SearchForNearestSide.Center)
        {
            // In Center mode the recorded side is ignored for every listed category.
            if (_hellper[SearchForNearestSide.Center].ContainsKey(bic))
            {
                return _hellper[SearchForNearestSide.Center][bic];
            }
        }
        //fallback for other categories
        return nearToMainElement.SimpleSide;
    }
}
