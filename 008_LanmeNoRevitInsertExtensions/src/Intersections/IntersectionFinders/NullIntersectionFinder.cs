/*
 * An intersection finder that reports no results, but not always in the same way.
 * FindParallelBelowOrAbove and both FindConnection overloads return null. FindIntersectionsOnPlane
 * and FindIntersectionsWithArroundElements yield empty sequences. Callers must null-check the
 * first three, but can enumerate the last two directly. One instance is created on first use of
 * Instance.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;

namespace LanmeNo.Revit.InsertExtensions.Intersections.IntersectionFinders
{
    public class NullIntersectionFinder: IIntersectionsFinder
    {
        private static NullIntersectionFinder _instance;

        private NullIntersectionFinder()
        {

        }

        /// <summary>
        /// This is not an iterator method, so the caller receives null itself, and a foreach over
        /// it throws.
        /// </summary>
        public IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>> FindParallelBelowOrAbove()
        {
            return null;
        }

        public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection()
        {
            return null;
        }

        /// <summary>
        /// fromInsertPoint is ignored, and the result is null, as in the parameterless overload.
        /// </summary>
        public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection(XYZ fromInsertPoint)
        {
            return null;
        }
        
        /// <summary>
        /// yield break makes this an iterator, so the caller gets an empty, non-null sequence.
        /// </summary>
        public IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double, Line>> FindIntersectionsOnPlane()
        {
           yield break;
        }

        public IEnumerable<InsertInfo> FindIntersectionsWithArroundElements()
        {
           yield break;
        }

        public static NullIntersectionFinder Instance
        {
            get
            {
                if (_instance == null)
                {
                   _instance= new NullIntersectionFinder();
                }

                return _instance;
            }
        }
    }
}
