/*
 * Places independent tags on elements in a view: TagElements keeps only the elements visible in
 * the view, and CreateTags tags each at a point from GetPointForTag passed through PushTagPoint,
 * optionally swapping the tag type. Failures are swallowed, so callers get whatever tags were
 * made, or an empty list. Creating tags changes the document, so Revit requires an open
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Geometry;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Tag
{
    public class SmartDimensionsTagCreator
    {
        public static List<IndependentTag> TagElements(List<Element> elements, View v, FamilySymbol tagSymbol, bool tagWithLeaders)
        {
            try
            {
                // A collector scoped to the view id returns only elements visible in that view;
                // element types are excluded.
                ICollection<ElementId> visibleIds = new FilteredElementCollector(v.Document, v.Id)
                    .WhereElementIsNotElementType()
                    .ToElementIds();

                // The checker returns false for every element, so only visibility filters the
                // list.
                var elementTagChecker = new Func<Element, bool>(e => false);

                var visibleElements = elements
                    .Where(x => visibleIds.Contains(x.Id) && !elementTagChecker(x))
                    .ToList();

                var tags = CreateTags(v.Document, v, TagMode.TM_ADDBY_CATEGORY, tagWithLeaders, TagOrientation.Horizontal, visibleElements, tagSymbol);

                return tags;
            }
            catch
            {

            }

            return new List<IndependentTag>();
        }

        public static List<IndependentTag> CreateTags(Document doc, View currentView, TagMode tagMode, bool useLeader, TagOrientation tagOrientation,
            List<Element> elements, FamilySymbol tagSymbol)
        {
            List<IndependentTag> tags = new List<IndependentTag>();

            try
            {
                foreach (Element element in elements)
                {
                    XYZ point = GetPointForTag(element);

                    if (point is null)
                        continue;

                    // Called with distance 0, so the point is not moved.
                    point = PushTagPoint(point, element, 0);

                    // A failure on one element skips it and the loop continues with the next.
                    try
                    {
                        var t = IndependentTagUtils.CreateTag(doc, currentView, element, useLeader, tagMode, tagOrientation, point);

                        if (useLeader)
                        {
                            // With a leader, the head sits one foot, Revit's internal length unit,
                            // to the left of the tagged point as seen in the view.
                            t.TagHeadPosition = point + currentView.RightDirection.Negate() * 1;
                        }

                        if (tagSymbol != null)
                        {
                            t.ChangeTypeId(tagSymbol.Id);
                        }

                        if (t != null)
                            tags.Add(t);
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception) { }

            return tags;
        }

        private static XYZ GetPointForTag(Element element)
        {
            try
            {
                if (element != null)
                {
                    var point = element.GelLocationMiddlePoint();

                    if (point is not null)
                        return point;

                    // When no location midpoint exists, the bounding box midpoint is tried for
                    // elements that have a location or whose category id is -2000269.
                    if (element.Location != null || element.Category != null && element.Category.Id.IntOrLong() == -2000269L)
                    {
                        var boxPoint = element.GetBoundingBoxMidPoint();

                        if (boxPoint is not null)
                            return boxPoint;
                        else
                            return element.GelLocationMiddlePoint();
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Returns the point unchanged for elements without a LocationCurve or when any step
        /// throws.
        /// </summary>
        private static XYZ PushTagPoint(XYZ point, Element element, double distance = 0.63507444965953)
        {
            try
            {
                if (point != null)
                {
                    if (element != null)
                    {
                        if (element.Location is LocationCurve)
                        {
                            var curve = (element.Location as LocationCurve).Curve;
                            // Horizontal perpendicular to the curve: a beam from (0,0,0) to
                            // (5,0,0) gives (1,0,0) × Z = (0,-1,0), negated to (0,1,0); a vertical
                            // curve gives a zero vector and no shift.
                            XYZ direction = CurveUtils.GetEndPoint(curve, 1).Subtract(CurveUtils.GetEndPoint(curve, 0)).Normalize().CrossProduct(XYZ.BasisZ).Negate();
                            point += direction * distance;
                        }
                    }
                }
            }
            catch
            {

            }

            return point;
        }
    }
}
