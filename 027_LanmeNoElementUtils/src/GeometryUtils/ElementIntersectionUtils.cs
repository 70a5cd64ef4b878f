/*
 * Tests geometric intersection between Revit elements with ElementIntersectsElementFilter, either
 * one beam against a list of beams or two elements in both directions; every failure is turned
 * into "no intersection" instead of being thrown.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.GeometryUtils
{
    public class ElementIntersectionUtils
    {
        /// <summary>
        /// Returns an empty list when beam is null or the search throws, for example when allBeams
        /// is null; otherwise it returns the beams that pass the filter, in list order.
        /// </summary>
        public static List<Autodesk.Revit.DB.FamilyInstance> GetBeamsIntersectingBem(Document doc, FamilyInstance beam, List<FamilyInstance> allBeams)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if(beam is not null)
                {
                    ElementIntersectsElementFilter elementIntersects = new ElementIntersectsElementFilter(beam);
                    beams = allBeams.FindAll(x => PassesFilterSafely(elementIntersects, x));
                }
            }
            catch
            {
            }
            return beams;
        }

        /// <summary>
        /// An element that the filter cannot evaluate counts as non-intersecting, without aborting
        /// the whole FindAll.
        /// </summary>
        private static bool PassesFilterSafely(ElementIntersectsElementFilter filter, Element element)
        {
            try
            {
                return filter.PassesFilter(element);
            }
            catch
            {
                return false;
            }
        }

        public static bool CheckIfElementIntersectsElementByElementIntersectionFilter(Element element1, Element element2)
        {
            bool intersects = false;
            try
            {
                ElementIntersectsElementFilter elementIntersectsElementFilter1 = new ElementIntersectsElementFilter(element1);
                // The filter built from element2 is tried only when element1's filter rejects
                // element2; a pass in either direction counts as an intersection.
                if (elementIntersectsElementFilter1.PassesFilter(element2) == false)
                {
                    ElementIntersectsElementFilter elementIntersectsElementFilter2 = new ElementIntersectsElementFilter(element2);
                    if (elementIntersectsElementFilter2.PassesFilter(element1) == true)
                    {
                        intersects = true;
                    }
                }
                else
                {
                    intersects = true;
                }
            }
            catch
            {
                intersects = false;
            }
            return intersects;
        }
    }
}
