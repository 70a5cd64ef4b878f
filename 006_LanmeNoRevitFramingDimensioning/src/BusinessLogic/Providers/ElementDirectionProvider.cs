/*
 * Works out an element's direction in current-model coordinates, or null when none applies. The
 * direction depends on the element's kind: doors and windows give none, curve-located elements use
 * their line, and hosted or point/face-based detail family instances use their orientation. Parts
 * take their host's direction, floors use their span angle and rebar uses its longest line. For a
 * linked element the direction is then carried into the host model. Any exception gives null.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.PartUtilities;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class ElementDirectionProvider : IValueProvider<ElementOrLinkedElement, XYZ>
    {
        public XYZ _viewDirection;
        public ElementDirectionProvider(XYZ viewDirection)
        {
            _viewDirection = viewDirection;
        }

        public XYZ Provide(ElementOrLinkedElement item)
        {
            return GetDirection(item);
        }

        private XYZ GetDirection(ElementOrLinkedElement element)
        {
            var direction = GetDirection(element.Instance);
            if (element.LinkedInstance != null)
            {
                // The direction was found in the linked model's coordinates and must be
                // transformed before use here.
                direction = element.LinkedInstance.TransformVecToCurrentModel(direction);
            }
            return direction;
        }

        private XYZ GetDirection(Element element)
        {
            try
            {
                if (element.IsElementOfCategory(BuiltInCategory.OST_Windows) ||
                    element.IsElementOfCategory(BuiltInCategory.OST_Doors))
                {
                    return null;
                }
                // Checked before the family-instance branch, so a line-driven family instance
                // takes its line direction.
                if(element.Location is LocationCurve)
                {
                    return GetLocationLineDirection(element);
                }
                if(element is FamilyInstance)
                {
                    var instance = (FamilyInstance)element;
                    if(ElementGroupingByMeasureConfig.IsHosted(instance))
                    {
                        // Wall-hosted instances return their facing orientation; other hosted ones
                        // use the hand-facing cross product.
                        if(instance.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Wall)
                        {
                            return instance.FacingOrientation;
                        }
                        return GetFamilyInstanceDirection(instance);
                    }
                    else if(ElementGroupingByMeasureConfig.IsPointFaceBasedDetail(instance))
                    {
                        return GetFamilyInstanceDirection(instance);
                    }
                }
                // A family instance that is neither hosted nor point/face based falls through to
                // these checks and ends as null unless it is rebar.
                if(element is Part)
                {
                    return GetPartDirection((Part)element);
                }
                if(element is Floor)
                {
                    return GetFloorDirection((Floor)element);
                }

                if (element.IsElementOfCategory(BuiltInCategory.OST_Rebar))
                {
                    return element.GetRebarDirectionFromLongestLine();
                }

            }
            catch
            {
            }

            return null;

        }

        private XYZ GetLocationLineDirection(Element element)
        {
            var curve = ((LocationCurve)element.Location).Curve;
            // Example: a line from (0,0,0) to (3,4,0) gives (0.6,0.8,0).
            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        private XYZ GetFamilyInstanceDirection(FamilyInstance instance)
        {
            // Example: hand (1,0,0) and facing (0,1,0) cross to (0,0,1), which is negated to
            // (0,0,-1).
            return -instance.GetOriginalHandOrientation().CrossProduct(instance.GetOriginalFacingOrientation());
        }

        private XYZ GetPartDirection(Part part)
        {
            var hostElement = part.GetPartsHost();
            if(hostElement != null)
            {
                // Goes through the same element dispatch for the host; a part without a host gives
                // null.
                return GetDirection(hostElement);
            }
            return null;
        }

        private XYZ GetFloorDirection(Floor floor)
        {
            // Example: a span angle of π/2 rotates (1,0,0) about Z to (0,1,0).
            return Transform.CreateRotationAtPoint(XYZ.BasisZ, floor.SpanDirectionAngle, XYZ.Zero).OfVector(XYZ.BasisX).Normalize();
        }

    }
}
