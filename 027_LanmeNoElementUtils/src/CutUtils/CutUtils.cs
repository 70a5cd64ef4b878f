using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.DB;


namespace LanmeNo.ElementUtils.CutUtils
{
    /// <summary>
    /// Class with static methods for cutting and uncutting elements
    /// </summary>
    public static class CutUtils
    {
        /// <summary>
        /// Cut element with other element
        /// </summary>
        /// <param name="elementToCut">Element to cut with another element</param> 
        /// <param name="elementToCutWith">Element to cut with</param>
        /// <returns>Returns true when cut is created</returns>
        public static bool CutWithVoid(this Element elementToCut, Element elementToCutWith, Predicate<Element> allowBeamInBoxToCut = null)
        {

            if (BeamUtils.CantCutVoids(elementToCut, elementToCutWith))
            {
                try
                {
                    if (allowBeamInBoxToCut != null && !allowBeamInBoxToCut.Invoke(elementToCut))
                    {
                        return false;
                    }
                    InstanceVoidCutUtils.AddInstanceVoidCut(elementToCut.Document, elementToCut, elementToCutWith);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }

        #region "SolidSolid Cut"

        public static bool CUT_SPLIT_FACES;
        /// <summary>
        /// cut between solids
        /// </summary>
        /// <param name="elementToCut"></param>
        /// <param name="elementToCutWith"></param>
        /// <returns></returns>
        public static bool CutWithSolid(Element elementToCut, Element elementToCutWith, Predicate<Element> allowBeamInBoxToCut = null)
        {
            if (BeamUtils.CantCutSolids(elementToCutWith, elementToCut))
            {
                if (allowBeamInBoxToCut != null && !allowBeamInBoxToCut.Invoke(elementToCut))
                {
                    return false;
                }
                SolidSolidCutUtils.AddCutBetweenSolids(elementToCut.Document, elementToCut, elementToCutWith, CUT_SPLIT_FACES);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Uncut beam from intersecting elements
        /// </summary>
        /// <typeparam name="T">Type of element to uncut</typeparam>
        /// <typeparam name="Y">Type of beam elements</typeparam>
        /// <param name="MainBeam">Beam element</param>
        /// <param name="intersectingElements">Intersecting elements (Elements that intersect the beam)</param>
        /// <returns></returns>
        /// <summary>
        /// Whether the two elements' bounding boxes meet (touching counts), the quick test before a cut between
        /// them is tried.
        /// </summary>
        public static bool PassesBoundingFilter(this Element element, Element other)
        {
            BoundingBoxXYZ a = element?.get_BoundingBox(null);
            BoundingBoxXYZ b = other?.get_BoundingBox(null);
            if (a == null || b == null)
                return false;
            const double tolerance = 1e-6;
            return a.Min.X <= b.Max.X + tolerance && b.Min.X <= a.Max.X + tolerance
                && a.Min.Y <= b.Max.Y + tolerance && b.Min.Y <= a.Max.Y + tolerance
                && a.Min.Z <= b.Max.Z + tolerance && b.Min.Z <= a.Max.Z + tolerance;
        }

        public static bool UnCutBeamsWithEachOther<T, Y>(Y beam, IEnumerable<T> intersectingElements)
            where T : Element
            where Y : Element
        {
            return UnCutBeamsWithEachOther(beam, intersectingElements, null, null, null, null);
        }

        /// <summary>
        /// Uncut beam from intersecting elements
        /// </summary>
        /// <typeparam name="T">Type of element to uncut</typeparam>
        /// <typeparam name="Y">Type of beam elements</typeparam>
        /// <param name="MainBeam">Beam element</param>
        /// <param name="intersectingElements">Intersecting elements (Elements that intersect the beam)</param>
        /// <returns></returns>
        public static bool UnCutBeamsWithEachOther<T, Y>(Y beam, IEnumerable<T> intersectingElements, Action<Element> onBeamInBBoxUnCut, Predicate<Element> allowBeamInBBoxToCut, Action<Element> onBeamUnCut = null, Predicate<Element> allowBeamToCut = null)
            where T : Element
            where Y : Element
        {
            bool anyUnCut = false;
            try
            {
                foreach (T mi in intersectingElements)
                {
                    anyUnCut |= UncutElementWithElement(mi, beam, onBeamInBBoxUnCut, allowBeamInBBoxToCut, onBeamUnCut, allowBeamToCut);
                }
            }
            catch { }
            return anyUnCut;
        }


        /// <summary>
        /// Uncut beam from intersecting elements
        /// </summary>
        /// <typeparam name="T">Type of element to uncut</typeparam>
        /// <typeparam name="Y">Type of beam elements</typeparam>
        /// <param name="MainBeam">Beam element</param>
        /// <param name="intersectingElements">Intersecting elements (Elements that intersect the beam)</param>
        /// <returns></returns>
        public static bool UnCutBeamsWithEachOtherList<T, Y>(this IEnumerable<Y> beams, IEnumerable<T> intersectingElements)
            where T : Element
            where Y : Element
        {
            bool anyUnCut = false;
            try
            {
                foreach (Y beam in beams)
                {
                    foreach (T mi in intersectingElements)
                    {
                        anyUnCut |= UncutElementWithElement(mi, beam);
                    }
                }
            }
            catch { }
            return anyUnCut;
        }

        /// <summary>
        /// Uncut element with another element
        /// </summary>
        /// <param name="elementCutted">Element that is cutted</param>
        /// <param name="elementCuttedWith">Element that cuts</param>
        /// <param name="allowBeamInBBoxToCut"></param>
        /// <returns></returns>
        public static bool UncutElementWithElement(Element elementCutted, Element elementCuttedWith, Action<Element> onBeamInBBoxUnCut = null, Predicate<Element> allowBeamInBBoxToCut = null, Action<Element> onBeamUnCut = null, Predicate<Element> allowBeamToCut = null)
        {
            bool unCut = false;
            try
            {
                unCut = RemoveSolidCutBetweenBeamsWithCheck(elementCutted, elementCuttedWith, onBeamInBBoxUnCut, allowBeamInBBoxToCut, onBeamUnCut, allowBeamToCut);
                unCut |= RemoveVoidCutBetweenBeamsWithCheck(elementCutted, elementCuttedWith, onBeamInBBoxUnCut, allowBeamInBBoxToCut, onBeamUnCut, allowBeamToCut);

            }
            catch { }
            return unCut;
        }

        /// <summary>
        /// Remove existing SolidSolid cut between elements, check if cut exists
        /// </summary>
        /// <param name="oMainBeam"></param>
        /// <param name="oBeam"></param>
        /// <param name="onBeamInBBoxUnCut"></param>
        /// <param name="allowBeamInBBoxToCut"></param>
        /// <param name="onBeamUnCut"></param>
        /// <param name="allowBeamToCut"></param>
        /// <returns></returns>
        public static bool RemoveSolidCutBetweenBeamsWithCheck(Element oMainBeam, Element oBeam, Action<Element> onBeamInBBoxUnCut = null, Predicate<Element> allowBeamInBBoxToCut = null, Action<Element> onBeamUnCut = null, Predicate<Element> allowBeamToCut = null)
        {
            bool unCut = false;
            try
            {
                bool switchElements;
                if (SolidSolidCutUtils.CutExistsBetweenElements(oMainBeam, oBeam, out switchElements))
                {
                    if (allowBeamInBBoxToCut != null && !allowBeamInBBoxToCut.Invoke(oMainBeam))
                    {
                        return false;
                    }
                    if (allowBeamToCut != null && !allowBeamToCut.Invoke(oBeam))
                    {
                        return false;
                    }
                    if (switchElements)
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(oMainBeam.Document, oMainBeam, oBeam);
                    }
                    else
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(oMainBeam.Document, oBeam, oMainBeam);
                    }
                    if (onBeamInBBoxUnCut != null)
                    {
                        onBeamInBBoxUnCut.Invoke(oMainBeam);
                    }
                    if (onBeamUnCut != null)
                    {
                        onBeamUnCut.Invoke(oBeam);
                    }
                    unCut = true;
                }
            }
            catch
            {

            }
            return unCut;
        }

        #endregion "SolidSolid Cut"
        #region "Void Cut"

        /// <summary>
        /// Remove existing VoidSolid cut between elements, check if cut exists
        /// </summary>
        /// <param name="oMainBeam"></param>
        /// <param name="oBeam"></param>
        /// <param name="onBeamInBBoxUnCut"></param>
        /// <param name="allowBeamInBBoxToCut"></param>
        /// <param name="onBeamUnCut"></param>
        /// <param name="allowBeamToCut"></param>
        /// <returns></returns>
        public static bool RemoveVoidCutBetweenBeamsWithCheck(Element oMainBeam, Element oBeam, Action<Element> onBeamInBBoxUnCut = null, Predicate<Element> allowBeamInBBoxToCut = null, Action<Element> onBeamUnCut = null, Predicate<Element> allowBeamToCut = null)
        {
            bool unCut = false;
            try
            {
                if (InstanceVoidCutUtils.InstanceVoidCutExists(oMainBeam, oBeam))
                {
                    try
                    {
                        if (allowBeamInBBoxToCut != null && !allowBeamInBBoxToCut.Invoke(oMainBeam))
                        {
                            return false;
                        }
                        if (allowBeamToCut != null && !allowBeamToCut.Invoke(oBeam))
                        {
                            return false;
                        }
                        InstanceVoidCutUtils.RemoveInstanceVoidCut(oMainBeam.Document, oMainBeam, oBeam);
                        unCut = true;
                    }
                    catch
                    {
                    }
                }
                if (InstanceVoidCutUtils.InstanceVoidCutExists(oBeam, oMainBeam))
                {
                    try
                    {
                        if (allowBeamInBBoxToCut != null && !allowBeamInBBoxToCut.Invoke(oMainBeam))
                        {
                            return false;
                        }
                        if (allowBeamToCut != null && !allowBeamToCut.Invoke(oBeam))
                        {
                            return false;
                        }
                        InstanceVoidCutUtils.RemoveInstanceVoidCut(oMainBeam.Document, oBeam, oMainBeam);
                        unCut = true;
                    }
                    catch
                    {
                    }
                }
                if (unCut)
                {
                    if (onBeamInBBoxUnCut != null)
                    {
                        onBeamInBBoxUnCut.Invoke(oMainBeam);

                    }
                    if (onBeamUnCut != null)
                    {
                        onBeamUnCut.Invoke(oBeam);
                    }
                }
            }
            catch
            {
            }
            return unCut;
        }

        #endregion "Void"
    }
}
