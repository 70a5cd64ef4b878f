using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
	// gives the type and sizes of one custom join item: from the document's types, or fixed sizes for a preview.
	public interface IFamilySymbolAndDimensionDataProvider
	{
		FamilySymbolAndDimensionData GetCustomItemSymbol(CustomJoinItemWithType groupItem, Document doc, double coreLayerWidth, double connectingLayerWidth);
	}
}
