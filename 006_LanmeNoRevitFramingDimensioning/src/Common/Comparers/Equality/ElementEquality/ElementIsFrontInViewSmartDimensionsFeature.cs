/*
 * Decides whether an element faces the view by comparing the direction ElementDirectionProvider
 * gives for it with the view's normal, and hands that test to the front-in-view comparers through
 * InitIfNeeded. The Element overload wraps the element with its own document and reuses the
 * wrapped test, so both comparer kinds share one rule.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementIsFrontInViewSmartDimensionsFeature
    {
        private readonly ElementDirectionProvider _directionProvider;

        public ElementIsFrontInViewSmartDimensionsFeature(View view)
        {
            // Right crossed with up gives the view normal; for a plan view with right (1,0,0) and
            // up (0,1,0) it is (0,0,1).
            _directionProvider = new ElementDirectionProvider(view.RightDirection.CrossProduct(view.UpDirection).Normalize());
        }

        public bool IsElementFrontInView(ElementOrLinkedElement el)
        {
            return !VectorUtils.IsVectorsEqual(_directionProvider._viewDirection, _directionProvider.Provide(el));
        }

        public bool IsElementFrontInView(Element el)
        {
            return IsElementFrontInView(new ElementOrLinkedElement(el, el?.Document));
        }

        public void InitIfNeeded(DisplayModel<ElementComparerModel> valueProvider)
        {
            // Only the two front-in-view comparer types get the delegate; a null model, a null
            // value or any other comparer is left untouched.
            if (valueProvider?.Value?.ElementComparer is ElementIsFrontInViewEqualityComparer)
            {
                (valueProvider.Value.ElementComparer as ElementIsFrontInViewEqualityComparer).IsElementFrontInView = IsElementFrontInView;
            }
            if (valueProvider?.Value?.ElementComparer is ElementIsFrontInViewEqualityComparerElement)
            {
                (valueProvider.Value.ElementComparer as ElementIsFrontInViewEqualityComparerElement).IsElementFrontInView = IsElementFrontInView;
            }
        }
    }
}
