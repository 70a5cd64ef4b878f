/*
 * Finds where the elements around a host meet it: parallel elements below or above, the closest
 * connected element, intersections on the search plane and the inserts found around the host.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;

namespace LanmeNo.Revit.InsertExtensions.Intersections
{
    public interface IIntersectionsFinder
    {
        IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>> FindParallelBelowOrAbove();

        Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection(XYZ fromInsertPoint);

        IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double, Line>> FindIntersectionsOnPlane();

        IEnumerable<InsertInfo> FindIntersectionsWithArroundElements();
    }
}
