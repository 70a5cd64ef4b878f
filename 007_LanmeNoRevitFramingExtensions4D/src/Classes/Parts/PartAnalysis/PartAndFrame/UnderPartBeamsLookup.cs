/*
 * Finds the beams lying under a part: the part's profile is extruded along the given direction
 * over the given depth (towards the framing), and the beams whose geometry meets that solid are
 * the ones under the part.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class UnderPartBeamsLookup
	{
		private readonly PartAnalysisInfo _partInfo;
		private XYZ _extrusionDir;
		private double _extrusionDepth;

		private UnderPartBeamsLookup(PartAnalysisInfo partInfo)
		{
			_partInfo = partInfo;
		}

		public static UnderPartBeamsLookup ForPartInfo(PartAnalysisInfo partInfo)
		{
			return new UnderPartBeamsLookup(partInfo);
		}

		public UnderPartBeamsLookup SetExtrusionData(XYZ extrusionDir, double extrusionDepth)
		{
			_extrusionDir = extrusionDir;
			_extrusionDepth = extrusionDepth;
			return this;
		}

		public IEnumerable<FamilyInstance> FindUnderPartBeams(List<FamilyInstance> beams)
		{
			if (_partInfo == null || _extrusionDir == null || beams == null)
				return Enumerable.Empty<FamilyInstance>();

			Solid partSolid = _partInfo.GetInflatedSolid(_extrusionDir, _extrusionDepth);
			if (partSolid == null)
				return Enumerable.Empty<FamilyInstance>();

			ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(partSolid);
			return beams.Where(beam => beam != null && filter.PassesFilter(beam)).ToList();
		}
	}
}
