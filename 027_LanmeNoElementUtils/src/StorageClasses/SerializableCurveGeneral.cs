/*
 * Wraps any one of the storable curve kinds in a single object, so XML serialization can store a
 * curve without knowing its kind in advance. The element name that is written records the runtime
 * type, and on reading it picks that class again.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
	[Serializable]
	public class SerializableCurveGeneral
	{
		/// <summary>
		/// Each attribute pairs an element name with a class; XmlSerializer cannot write a value
		/// whose type is not listed here.
		/// </summary>
		[XmlElement("SerializableLine", typeof(SerializableLine))]
		[XmlElement("SerializableLineUnbound", typeof(SerializableLineUnbound))]
		[XmlElement("SerializableArc", typeof(SerializableArc))]
		[XmlElement("SerializableArcUnbound", typeof(SerializableArcUnbound))]
		[XmlElement("SerializableHermiteSpline", typeof(SerializableHermiteSpline))]
		public object SerializedCurve { get; set; }

		[XmlIgnore]
		public ISerializableCurve SerializableCurve
		{
			get => SerializedCurve as ISerializableCurve;
			set => SerializedCurve = value;
		}

		/// <summary>
		/// Rebuilds the Revit curve through the wrapper's GetCurve, so it is null when nothing is
		/// stored.
		/// </summary>
		public Autodesk.Revit.DB.Curve Curve
		{
			get
			{
				if(SerializedCurve != null)
				{
					return (SerializedCurve as ISerializableCurve).GetCurve();
				}
				return null;
			}
		}
	}
}
