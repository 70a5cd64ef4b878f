/*
 * Pairs one computed placement item with its BeamItemOnGrid, so the preview can carry a member's
 * placement and its 2D grid item together.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D
{
	public class PreviewItem
	{
		public AnalyzedCustomJoinItemWithLine PlacementItem;
		public BeamItemOnGrid Item2D;
		public PreviewItem(AnalyzedCustomJoinItemWithLine placementItem, BeamItemOnGrid item2D)
		{
			PlacementItem = placementItem;
			Item2D = item2D;
		}

		
	}
}
