/*
 * Stores a bound line as its two end points and rebuilds it through LineUtils.NewLineBound. The
 * points come either from a Revit line or directly from the caller. The public properties let XML
 * serialization read and fill the private fields.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using XYZ = Autodesk.Revit.DB.XYZ;
using  LanmeNo.Geometry;

namespace LanmeNo.ElementUtils.StorageClasses
{
	[Serializable]
	public class SerializableLine : ISerializableCurve
	{
		private XYZPoint startPoint;
		private XYZPoint endPoint;

		public XYZPoint StartPoint
		{
			get => startPoint;
			set => startPoint = value;
		}

		public XYZPoint EndPoint
		{
			get => endPoint;
			set => endPoint = value;
		}




		/// <summary>
		/// Used by XML serialization; both points stay null until they are set, and until then
		/// GetCurve returns null.
		/// </summary>
		public SerializableLine()
		{
		}

		public SerializableLine(Autodesk.Revit.DB.Line curve)
		{
			if(curve == null)
			{
				throw new ArgumentNullException("Curve cannot be null");
			}
			startPoint = new XYZPoint(CurveUtils.GetEndPoint(curve, 0));
			endPoint = new XYZPoint(CurveUtils.GetEndPoint(curve, 1));
		}

		public SerializableLine(XYZ start, XYZ end)
		{
			try
			{
				// XYZPoint turns a null argument into (0, 0, 0), so both fields are set even when
				// an argument is null.
				startPoint = new XYZPoint(start);
				endPoint = new XYZPoint(end);
			}
			catch
			{

			}
		}

		public Autodesk.Revit.DB.Curve GetCurve()
		{
			Line line = null;
			// If either point is missing, or building the line throws, the method returns null
			// instead of an error.
			try
			{
				if(startPoint != null && endPoint != null)
				{
					line = LineUtils.NewLineBound(startPoint.GetXYZ(), endPoint.GetXYZ());
				}
			}
			catch
			{

			}
			return line;
		}
	}
}
