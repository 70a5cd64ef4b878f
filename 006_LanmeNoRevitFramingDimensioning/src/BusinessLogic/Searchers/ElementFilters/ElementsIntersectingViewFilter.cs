/*
 * Accepts an element measure only when its height curve crosses a view's plane, which is built
 * once from the view direction and origin when the filter is made.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters
{
    public class ElementsIntersectingViewFilter : IFilter<ElementWithFaceMeasure>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        Plane _viewPlane;
        public ElementsIntersectingViewFilter(IProvider<View> viewProvider)
        {
            var view = viewProvider.Provide();
            _viewPlane = PlaneUtils.NewPlane(view.ViewDirection, view.Origin);

        }
        public bool Belongs(ElementWithFaceMeasure item)
        {
            // A measure without a height curve is always rejected.
            return item.HeightCurve != null &&  item.HeightCurve.IsIntersectingPlane(_viewPlane);
        }

        /// <summary>
        /// There is nothing to clear, since the only state is the plane fixed at construction.
        /// </summary>
        public void Reset() { }
    }
}
