/*
 * Chooses the measure type for one element, checking in a fixed order: rebar first, then an
 * element from a linked model, then an element with nested elements, and otherwise a plain element
 * measure. Every branch receives the same element, faces provider, view axes and view.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    public class ElementMeasureFactory : IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper>
    {
        public ElementWithFaceMeasure Create(ElementMeasureFactoryHelper helper)
        {
            // Rebar is tested before the linked check, so a Rebar or RebarInSystem that also has a
            // LinkedInstance still gets RebarWithLinesMeasure.
            if (helper.Instance is Rebar || helper.Instance is RebarInSystem)
            {
                return new RebarWithLinesMeasure(helper.ElementOrLinkedElement, helper.FacesProvider, helper.ViewX,
                    helper.ViewY, helper.View);
            }

            if (helper.LinkedInstance != null)
            {
                return new LinkedElementWithFaceMeasure(helper.ElementOrLinkedElement, helper.FacesProvider,
                    helper.ViewX, helper.ViewY, helper.View);
            }

            if (helper.NestedElements != null)
            {
                return new ElementWithFaceMeasure(helper.ElementOrLinkedElement, helper.FacesProvider, helper.ViewX,
                    helper.ViewY, helper.View, init: true, nestedElements: helper.NestedElements);
            }

            // Reached only when NestedElements is null, so passing null matches the branch above;
            // both plain branches set defaultIsNegative to true.
            return new ElementWithFaceMeasure(helper.ElementOrLinkedElement, helper.FacesProvider,
                helper.ViewX, helper.ViewY, helper.View, init: true, nestedElements: null);
        }
    }
}
