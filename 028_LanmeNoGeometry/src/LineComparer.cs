/*
 * Lets Revit lines act as keys in hash-based collections: equality comes from
 * LineUtils.AreLinesEqual, and the hash comes from both endpoints' text.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;
namespace LanmeNo.Geometry
{
    public class LineComparer : IEqualityComparer<Line>
    {
      public bool Equals(Line? x, Line? y)
        {
            return LineUtils.AreLinesEqual(x, y);
        }

      public int GetHashCode(Line obj)
        {
            try
            {
                return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
            }
            catch
            {
            }
            // If reading either endpoint throws, the line's own default hash is used instead.
            return obj.GetHashCode();
        }
    }
}
