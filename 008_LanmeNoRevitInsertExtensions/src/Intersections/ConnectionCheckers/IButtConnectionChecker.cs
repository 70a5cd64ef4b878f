/*
 * Tells whether the other element butts against the main one at the given end point, for joined
 * elements and for elements not joined (given by their host). Written from its implementer
 * EndConnectionChecker.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Base;

namespace LanmeNo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public interface IButtConnectionChecker
    {
        bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint);

        bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost);
    }
}
