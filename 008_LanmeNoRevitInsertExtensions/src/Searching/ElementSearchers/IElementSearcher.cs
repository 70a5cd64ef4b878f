/*
 * Searches the elements that intersect a host, handing each with the transform of its document.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Searching.ElementSearchers
{
    public interface IElementSearcher
    {
        IEnumerable<T> GetIntersectingElements<T>(Func<Element, Transform, T> selector);
    }
}
