/*
 * Tells whether an end of one line lands on an end of another line, once projected onto the plane
 * through the other line's start.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	public class LConnectionChecker
	{
		/// <summary>
		/// Both conditions must hold: the projected point lies on otherLine and equals one of its
		/// end points.
		/// </summary>
		public static bool HasConnection(Line mainLine, Line otherLine, XYZ endPointOnMainLine, XYZ normal)
		{
			var projectedPoint = ProjectionUtils.PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(normal, otherLine.GetEndPoint(0)), endPointOnMainLine);
			return otherLine.IsPointInLine(projectedPoint) 
				&& (otherLine.GetEndPoint(0).IsTwoPointsEqual(projectedPoint) || otherLine.GetEndPoint(1).IsTwoPointsEqual(projectedPoint));
		}
	}
}
