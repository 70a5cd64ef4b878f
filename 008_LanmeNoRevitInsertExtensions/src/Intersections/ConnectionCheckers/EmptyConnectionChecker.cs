/*
 * Implements the connection-checker contract with every overload returning false. Any elements
 * checked through it are never treated as connected, whether joined or unjoined, or tested against
 * a line or a point.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Base;

namespace LanmeNo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class EmptyConnectionChecker : IConnectionChecker
    {
        public bool HasConnection(Line mainLine, Line otherLine)
        {
            return false;
        }

        public bool HasConnection(Line mainLine, XYZ point)
        {
            return false;
        }

        /// <summary>
        /// Both unjoined overloads ignore the host or element argument.
        /// </summary>
        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost)
        {
            return false;
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element otherElement)
        {
            return false;
        }
    }
}
