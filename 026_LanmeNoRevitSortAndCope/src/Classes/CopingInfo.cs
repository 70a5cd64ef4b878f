/*
 * Pairs a beam to be cut with the main beam it meets; the parameterless constructor leaves both
 * fields null.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.SortAndCope.Classes
{
	public class CopingInfo
	{
		public FamilyInstance CutBeam;

		public FamilyInstance MainBeam;

		public CopingInfo()
		{
		}

		public CopingInfo(FamilyInstance CutBeam, FamilyInstance MainBeam)
		{
			this.CutBeam = CutBeam;
			this.MainBeam = MainBeam;
		}
	}
}
