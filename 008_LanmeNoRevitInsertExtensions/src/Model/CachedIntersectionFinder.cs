/*
 * Wraps the base intersection searches so each runs at most once per instance, storing the first
 * detailed and quick results as lists and returning them on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace LanmeNo.Revit.InsertExtensions.Model
{
    public class CachedIntersectionFinder : IntersectionsFinder
    {
        #region Variables
        /// <summary>
        /// Stays null until the first detailed search; an empty result is still kept, since only
        /// null starts a search.
        /// </summary>
        List<Tuple<Element, Transform, Line, XYZ, Line>> _cachedAroundElements;
        List<Tuple<Element, Transform>> _cachedAroundElementsLight;
        #endregion

        public CachedIntersectionFinder(ElementHost elementHost, SDRule rule,
                                        LanmeNo.Revit.InsertExtensions.Searching.ElementSearchers.IElementSearcher elementSearcher)
                                      : base(elementHost, rule, elementSearcher)
        {
        }

        protected override IEnumerable<Tuple<Element, Transform, Line, XYZ, Line>> GetIntesectingElements(
            Line intersectionLine, List<Plane> elementPlanes, List<XYZ> intersectionSearchDirections)
        {
            // Arguments only matter on the first call; a later call with another line, planes or
            // directions still gets the first result.
            if (_cachedAroundElements is null)
                _cachedAroundElements = base.GetIntesectingElements(intersectionLine, elementPlanes,
                                                                    intersectionSearchDirections).ToList();
            return _cachedAroundElements;
        }

        protected override IEnumerable<Tuple<Element, Transform>> GetIntersectingElementsLight()
        {
            if (_cachedAroundElementsLight is null)
                _cachedAroundElementsLight = base.GetIntersectingElementsLight().ToList();
            // Every call returns the same list object, so a caller that changes it changes the
            // stored result.
            return _cachedAroundElementsLight;
        }
    }
}
