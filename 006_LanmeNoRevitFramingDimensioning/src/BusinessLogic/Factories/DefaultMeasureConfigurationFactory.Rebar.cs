/*
 * The default rebar rule of a dimensioning configuration: a rule for the rebar category with one
 * tab per view the rebar strategies tell apart (rebar lying along the view's right or up
 * direction, cut by the view, parallel in the view), each measuring the rebar center lines.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    public static partial class DefaultMeasureConfigurationFactory
    {
        public static IEnumerable<ElementViewType> GetRebarAvailableViews()
        {
            return new[]
            {
                ElementViewType.Horizontal,
                ElementViewType.Vertical,
                ElementViewType.Section,
                ElementViewType.ParallelSection,
            };
        }

        public static RebarMeasureRule GetRebarRule(IEnumerable<ElementViewType> availableViews)
        {
            var rule = new RebarMeasureRule(availableViews)
            {
                Category = (long)BuiltInCategory.OST_Rebar
            };
            foreach (var details in rule.MeasureDetails)
            {
                details.HorizontalDetails.MeasurementsSide = MeasureSide.RebarCenter;
                details.VerticalDetails.MeasurementsSide = MeasureSide.RebarCenter;
            }

            return rule;
        }
    }
}
