/*
 * Wraps one side's curves as PartEdgeInfo objects tagged with that side's position.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class PartSideInfo
	{
		public List<PartEdgeInfo> Edges = new List<PartEdgeInfo>();
		public PartSideInfo(List<Curve> bottomCurves, EdgePosition position)
		{
			try
			{
				// A null list or a failing curve throws, which is caught; edges added before that
				// point are kept.
				foreach (Curve edge in bottomCurves)
				{
					this.Edges.Add(new PartEdgeInfo(edge, position));
				}
			}
			catch { }
		}
	}
}
