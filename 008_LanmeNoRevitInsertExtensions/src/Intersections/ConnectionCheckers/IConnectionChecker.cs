/*
 * Tells whether an element meets the main element: by their location lines, by a point on the
 * main line, or, for elements not joined to it, by the other element (or its host). Written from
 * its implementer EmptyConnectionChecker.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Base;

namespace LanmeNo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public interface IConnectionChecker
    {
        bool HasConnection(Line mainLine, Line otherLine);

        bool HasConnection(Line mainLine, XYZ point);

        bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost);

        bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element otherElement);
    }
}
