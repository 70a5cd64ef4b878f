/*
 * Chooses a family symbol for one custom join item, sized by either the connecting layer width or
 * the core layer width, and wraps it in dimension data.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
	public class FamilySymbolAndDimensionDataProvider : IFamilySymbolAndDimensionDataProvider
	{
		public FamilySymbolAndDimensionData GetCustomItemSymbol(CustomJoinItemWithType groupItem, Document doc, double coreLayerWidth, double connectingLayerWidth)
		{
			FamilySymbolAndDimensionData returnData;

			// A connecting width that DoubleUtilities treats as equal to zero falls back to the
			// core layer width, even for a rotated automatic-depth item.
			if (groupItem.JoinItemDefinition.Rotate90 &&
				groupItem.JoinItemDefinition.RotatedPosition == JoinItemRotatedPositionType.AutomaticDepthByJoining &&
				!DoubleUtilities.IsDoublesEqual(connectingLayerWidth, 0) )
			{
				var isDepthDefinedByExternalSources = groupItem.TypeDefinition.IsDepthDefinedByExternalSources;
				// The flag is forced on only for this lookup, and its earlier value is restored
				// afterwards, so the shared type definition keeps its setting for later items.
				groupItem.TypeDefinition.IsDepthDefinedByExternalSources = true;
				returnData = new FamilySymbolAndDimensionData(groupItem.TypeDefinition.GetSymbol(doc, connectingLayerWidth));
				groupItem.TypeDefinition.IsDepthDefinedByExternalSources = isDepthDefinedByExternalSources;
			}
			else
			{
				returnData = new FamilySymbolAndDimensionData(groupItem.TypeDefinition.GetSymbol(doc, coreLayerWidth));
			}

			return returnData;
		}
	}
}
