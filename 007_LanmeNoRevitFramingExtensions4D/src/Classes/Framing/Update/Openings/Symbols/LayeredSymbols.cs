/*
 * Holds the family symbols for one layered member configuration, one per serialized type, in list
 * order and read back by a one-based index.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols
{
    public class LayeredSymbols
    {
        private List<FamilySymbolAndDimensionData> _symbols = new List<FamilySymbolAndDimensionData>();

        public LayeredSymbols()
        {
        }

        public List<FamilySymbolAndDimensionData> Symbols
        {
            get => _symbols;
            set => _symbols = value;
        }

        /// <summary>
        /// Appends to the existing list without clearing it, so a second call adds duplicates. A
        /// type that finds no symbol for the layer width falls back to the default symbol. An
        /// exception stops the loop and leaves the entries added so far.
        /// </summary>
        public void Init<T>(List<T> serializedTypes, Document doc, double layerWidth, FamilySymbol defaultSymbol) where T : SerializedTypeByDepth
        {
            try
            {
                for (var i = 0; i < serializedTypes.Count; i++)
                {
                    var type = serializedTypes[i].GetSymbol(doc, layerWidth);

                    if (type == null)
                    {
                        type = defaultSymbol;
                    }

                    _symbols.Add(new FamilySymbolAndDimensionData(type));
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Index 1 returns the first symbol; 0 or an index above the count throws.
        /// </summary>
        public FamilySymbolAndDimensionData GetSymbol(int index)  // индекс начинается с единицы
        {
            return _symbols[index - 1];
        }
    }
}
