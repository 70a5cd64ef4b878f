/*
 * Picks the storable wrapper that matches a curve's runtime type and whether it is bound, so
 * callers can hand any supported curve to one entry point. Null input and any other curve type
 * yield null.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.ElementUtils.StorageClasses
{
	public static class SerializableCurveFactory
	{
		public static ISerializableCurve Create(Autodesk.Revit.DB.Curve curve)
		{
			if(curve != null)
			{
				if(curve is Line)
				{
					if(curve.IsBound)
					{
						return new SerializableLine(curve as Line);
					}
					return new SerializableLineUnbound(curve as Line);
				}
				if(curve is Arc)
				{
					if(curve.IsBound)
					{
						return new SerializableArc(curve as Arc);
					}
					return new SerializableArcUnbound(curve as Arc);
				}
				// Hermite splines have no bound check here; the wrapper rebuilds them from their
				// control points alone.
				if (curve is HermiteSpline)
				{
					return new SerializableHermiteSpline(curve as HermiteSpline);
				}
			}
			return null;
		}
	}
}
