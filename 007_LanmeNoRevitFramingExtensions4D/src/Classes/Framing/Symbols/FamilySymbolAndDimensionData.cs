using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    // a framing member type with its width (B) and height (H); a preview without a document gives the sizes alone.
    public class FamilySymbolAndDimensionData
    {
        public FamilySymbol Symbol;

        public double B;

        public double H;

        public FamilySymbolAndDimensionData()
        {
        }

        public FamilySymbolAndDimensionData(FamilySymbol symbol)
        {
            Symbol = symbol;
            if (symbol != null)
            {
                B = FramingBeamUtils.GetB(symbol);
                H = FramingBeamUtils.GetH(symbol);
            }
        }
    }
}
