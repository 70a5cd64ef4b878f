/*
 * Wraps a FamilySymbol so that ToString returns its family and type name, and converts whole lists
 * of symbols at once.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class FamilySymbolExt
    {
        public FamilySymbol Symbol { get; set; }

        public FamilySymbolExt() { }

        public FamilySymbolExt(FamilySymbol symbol)
        {
            Symbol = symbol;
        }

        public override string ToString() => ElementInfoUtils.GetFamilyAndTypeName(Symbol);

        public static List<FamilySymbolExt> ConvertFromList(List<FamilySymbol> familySymbols)
        {
            List<FamilySymbolExt> familySymbolsExt = new List<FamilySymbolExt>();
            try
            {
                // A null input list throws inside the try and gives an empty result. If the loop
                // fails partway, the entries already made are kept.
                familySymbols.ForEach(x => familySymbolsExt.Add(new FamilySymbolExt(x)));
            }
            catch
            {
                //ignore
            }
            return familySymbolsExt;
        }
    }
}
