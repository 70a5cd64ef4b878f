/*
 * Stores a Hermite spline as its control points and periodic flag in a form XML serialization can
 * write, and rebuilds the spline from them. Tangents are not kept, so the rebuilt spline gets the
 * tangents that HermiteSpline.Create computes for the points.
 */
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.ElementUtils.StorageClasses
{
	[Serializable]
	public class SerializableHermiteSpline : ISerializableCurve
	{
		public bool IsPeriodic;

		public List<XYZPoint> ControlPoints = new();

		/// <summary>
		/// Needed by XML serialization, which fills ControlPoints and IsPeriodic afterwards.
		/// </summary>
		public SerializableHermiteSpline() { }

		public SerializableHermiteSpline(Autodesk.Revit.DB.HermiteSpline curve)
		{
			if (curve == null)
			{
				throw new ArgumentNullException("Curve cannot be null");
			}
			IsPeriodic = curve.IsPeriodic;
			foreach(var point in curve.ControlPoints)
			{
				ControlPoints.Add(new XYZPoint(point));
			}
		}

		public Autodesk.Revit.DB.Curve GetCurve()
		{
			// A null or empty point list returns null instead of calling Create.
			if(!ControlPoints.IsNullOrEmptyIList())
			{
				return Autodesk.Revit.DB.HermiteSpline.Create(ControlPoints.Select(x => x.GetXYZ()).ToList(), IsPeriodic);
			}
			return null;
		}
	}
}
