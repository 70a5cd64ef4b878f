/*
 * Stores an unbound line as an origin and a direction and rebuilds it through
 * LineUtils.NewLineUnbound. It works like SerializableLine: public properties sit over private
 * fields, so XML serialization can round-trip both vectors.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using XYZ = Autodesk.Revit.DB.XYZ;
using  LanmeNo.Geometry;

namespace LanmeNo.ElementUtils.StorageClasses
{
	[Serializable]
	public class SerializableLineUnbound : ISerializableCurve
	{
		private XYZPoint _origin;
		private XYZPoint _direction;

		public XYZPoint Origin 
		{ get => _origin;
		  set => _origin = value;
		}

		public XYZPoint Direction
		{
			get => _direction;
			set => _direction = value;
		}


		/// <summary>
		/// Used by XML serialization; until Origin and Direction are set, GetCurve returns null.
		/// </summary>
		public SerializableLineUnbound()
		{
		}

		public SerializableLineUnbound(Autodesk.Revit.DB.Line curve)
		{
			if (curve == null)
			{
				throw new ArgumentNullException("Curve cannot be null");
			}
			_origin = new XYZPoint(curve.Origin);
			// Direction is taken as Revit reports it for the line, which is a unit vector.
			_direction = new XYZPoint(curve.Direction);
		}

		/// <summary>
		/// XYZPoint stores a null argument as the zero vector, and GetCurve later passes that
		/// vector on unchanged.
		/// </summary>
		public SerializableLineUnbound(XYZ origin, XYZ direction)
		{
			try
			{
				_origin = new XYZPoint(origin);
				_direction = new XYZPoint(direction);
			}
			catch
			{

			}
		}

		public Autodesk.Revit.DB.Curve GetCurve()
		{
			Autodesk.Revit.DB.Line line = null;
			// A missing vector, or an exception from the line builder, gives null rather than an
			// error.
			try
			{
				if(_origin != null && _direction != null)
				{
					line = LineUtils.NewLineUnbound(_origin.GetXYZ(), _direction.GetXYZ());
				}
			}
			catch
			{

			}
			return line;
		}
	}
}
