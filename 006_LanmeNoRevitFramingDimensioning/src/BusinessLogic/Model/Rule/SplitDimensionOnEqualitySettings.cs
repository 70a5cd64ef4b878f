/*
 * Two option flags for splitting dimensions on equality: whether to use an equality formula and
 * whether to align grouped items; both default to false.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
	public class SplitDimensionOnEqualitySettings
	{
		public bool UseEqualityFormula { get; set; }
		public bool AlignGrouped { get; set; }

		public SplitDimensionOnEqualitySettings()
		{
		}
	}
}
