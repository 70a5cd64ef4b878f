/*
 * Holds rebar display options for a view and applies them to elements. Apply takes the instances,
 * keeps only the Rebar, RebarInSystem and RebarContainer elements whose category is visible in the
 * view, wraps each in a RebarPredimensionInfo, and then has every wrapper apply these settings to
 * the view. SetSolidInView and SetUnobscuredInView default to true.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using LanmeNo.ElementUtils;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class RebarCommonMeasureSettings
    {
        public bool SetSolidInView { get; set; } = true;
        public bool SetUnobscuredInView { get; set; } = true;
        public RebarCommonMeasureSettings()
        {
        }

        public bool HideInView { get; set; }

        /// <summary>
        /// A public field rather than a property; it is left at the enum's default value unless it
        /// is set.
        /// </summary>
        public RebarPresentationMode PresentationMode;

        public void Apply(View view, IEnumerable<ElementOrLinkedElement> elements)
        {
            CollectElements(view, elements.Select(x => x.Instance)).ForEachExt(r =>
            {
                r.ApplySettings(this, view);
            });
        }

        /// <summary>
        /// Elements whose category is null or hidden in the view are skipped. Results come in a
        /// fixed order: rebars first, then rebar systems, then containers.
        /// </summary>
        private static List<RebarPredimensionInfo> CollectElements(View view, IEnumerable<Element> elements)
        {
            IEnumerable<Rebar> rebars = elements.Where(x => x is Rebar && x.Category != null && x.Category.get_Visible(view)).Cast<Rebar>();
            IEnumerable<RebarInSystem> systems = elements.Where(x => x is RebarInSystem && x.Category != null && x.Category.get_Visible(view)).Cast<RebarInSystem>();
            IEnumerable<RebarContainer> containers = elements.Where(x => x is RebarContainer && x.Category != null && x.Category.get_Visible(view)).Cast<RebarContainer>();
            // Always false here, so every wrapper is built as if the view were not hidden.
            var isHiddenView = false;
            List<RebarPredimensionInfo> elementInfos = new List<RebarPredimensionInfo>();
            foreach (Rebar bar in rebars)
            {
                elementInfos.Add(new RebarPredimensionInfo(bar, view, isHiddenView));
            }
            foreach (RebarInSystem system in systems)
            {
                elementInfos.Add(new RebarPredimensionInfo(system, view, isHiddenView));
            }
            foreach (RebarContainer container in containers)
            {
                // Each container gets one entry for itself, followed by one entry for each item it
                // holds.
                elementInfos.Add(new RebarPredimensionInfo(container));
                foreach (RebarContainerItem item in container)
                {
                    elementInfos.Add(new RebarPredimensionInfo(container, item, view, isHiddenView));
                }			
            }
            return elementInfos;
        }
    }
}
