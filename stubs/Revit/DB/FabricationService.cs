// Stands in for Revit's Autodesk.Revit.DB.FabricationService: a fabrication service, its buttons grouped in palettes.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationService
    {
        private readonly List<List<FabricationServiceButton>> _palettes = new List<List<FabricationServiceButton>>();

        public FabricationService(IEnumerable<IEnumerable<FabricationServiceButton>> palettes)
        {
            foreach (var palette in palettes)
                _palettes.Add(new List<FabricationServiceButton>(palette));
        }

        public int PaletteCount => _palettes.Count;

        public int GetButtonCount(int palette) => _palettes[palette].Count;

        public FabricationServiceButton GetButton(int palette, int index) => _palettes[palette][index];
    }
}
