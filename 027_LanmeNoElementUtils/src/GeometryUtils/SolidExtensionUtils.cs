/*
 * Collects the solids of a Revit element into a caller-owned list passed by ref, optionally
 * descending into the subcomponents of family instances. GetSolidsAndTransforms keeps each solid's
 * transform from SolidUtilities and can limit which subcomponents are visited with a predicate,
 * while GetSolids gathers bare solids.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using SolidAndTransform = LanmeNo.Geometry.SolidUtils.SolidAndTransform;

namespace LanmeNo.ElementUtils.GeometryUtils
{
    public static class SolidExtensionUtils
    {
        

        public static void GetSolidsAndTransforms(Element element, ref List<SolidAndTransform> solids, bool recursive, Options opt = null, Predicate<Element> recursivePredicate = null)
        {
            // A null list is replaced by a new one that the caller receives through ref; an
            // existing list is appended to and never cleared, so repeated calls accumulate.
            if (solids == null)
            {
                solids = new List<SolidAndTransform>();
            }

            List<SolidAndTransform> solidAndTransforms = SolidUtilities.GetSolidsAndTransforms(element, opt);
            foreach (SolidAndTransform item in solidAndTransforms)
            {
                solids.Add(item);
            }

            if (recursive)
            {
                if (element is FamilyInstance fi)
                {
                    var subComponents = SubComponentsUtils.GetSubComponents(fi);
                    if (subComponents != null)
                    {
                        foreach (var item in subComponents)
                        {
                            // The predicate decides for each subcomponent whether to descend; a
                            // rejected subcomponent is skipped together with all of its own
                            // subcomponents, while the starting element's solids are always added.
                            if (recursivePredicate is not null)
                            {
                                if (recursivePredicate(item))
                                {
                                    GetSolidsAndTransforms(item, ref solids, recursive, opt, recursivePredicate);
                                }
                            }
                            else
                            {
                                GetSolidsAndTransforms(item, ref solids, recursive, opt, recursivePredicate);
                            }
                        }
                    }
                }
            }
        }

        public static void GetSolids(Element element, ref List<Solid> solids, bool recursive)
        {

            if(solids == null)
            {
                solids = new List<Solid>();
            }

            List<Solid> sol = SolidUtilities.GetSolids(element, false);
            foreach (var item in sol)
            {
                solids.Add(item);
            }

            if (recursive)
            {
                // Non-instances become null here before reaching GetSubComponents, and recursion
                // continues only when a non-empty list comes back.
                var subelements = SubComponentsUtils.GetSubComponents(element as FamilyInstance);
                if(subelements != null && subelements.Count > 0)
                {
                    foreach (var item in subelements)
                    {
                        GetSolids(item, ref solids, recursive);
                    }
                }
            }
        }

    }
}
