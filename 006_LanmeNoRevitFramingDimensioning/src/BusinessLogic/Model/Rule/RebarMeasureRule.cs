/*
 * A measure rule that also carries shared rebar display settings, which ApplySettings pushes to a
 * view.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class RebarMeasureRule : MeasureRule
    {
        public RebarCommonMeasureSettings RebarCommonSettings { get; set; } = new RebarCommonMeasureSettings();
        
        public RebarMeasureRule() : base()
        {
        }


        public RebarMeasureRule(IEnumerable<ElementViewType> availableViews) : base(availableViews)
        {
        }

        /// <summary>
        /// Applies the rebar settings to the view and ignores any exception from doing so. It then
        /// returns every input element as a list, unfiltered, so elements is enumerated twice.
        /// </summary>
        public List<ElementOrLinkedElement> ApplySettings(IEnumerable<ElementOrLinkedElement> elements, View v)
        {
            try
            {
                RebarCommonSettings.Apply(v, elements);
            }
            catch
            {
            }
            return elements.ToList();
        }
    }
}
