/*
 * ComputeCenterBySolids for one element, as the CNC exporter (003) calls it on a member.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
	public static partial class SolidUtilities
	{
		/// <summary>The middle of the edge points of the element's solids; null when it has none.</summary>
		public static XYZ ComputeCenterBySolids(this Element element) => ComputeCenterBySolids(new List<Element> { element });
	}
}
