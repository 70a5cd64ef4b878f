/*
 * Groups intersection records around one main member: its own record, set by the constructor, and
 * three neighbour lists that start empty for callers to fill.
 */
using System.Collections.Generic;
using LanmeNo.Revit.SortAndCope.Classes;

namespace LanmeNo.Revit.SortAndCope.Classes
{
	public class IntersectionInfoContainer
	{
        public IntersectionInfo MainBeam;
		public List<IntersectionInfo> neighbourBeams = new List<IntersectionInfo>();
		public List<IntersectionInfo> neighbourChords = new List<IntersectionInfo>();
		public List<IntersectionInfo> neighbourWithOtherBeams = new List<IntersectionInfo>();

		public IntersectionInfoContainer(IntersectionInfo beam)
		{
			MainBeam = beam;
		}
	}
}
