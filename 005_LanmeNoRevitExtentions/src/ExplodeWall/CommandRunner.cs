using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Explodes layered walls into one wall a layer. The layer walls stand side by side where the
    /// layers stood, the exterior layer on the wall's exterior side, each of a wall type holding
    /// that layer alone (named after the wall's type and the layer, made once and reused). They
    /// keep the wall's level, height, base offset and flip; the wall itself is deleted.
    /// </summary>
    public class CommandRunner
    {
        private readonly Document _document;

        public CommandRunner(UIApplication uiApp)
        {
            _document = uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Explodes the basic walls of more than one layer among the elements, inside the running
        /// transaction, and returns the new walls. A wall that hosts inserts (doors, windows ...)
        /// is left whole, as deleting it would take its inserts with it.
        /// </summary>
        public List<Wall> Explode(List<Element> elements)
        {
            var created = new List<Wall>();
            foreach (Wall wall in (elements ?? new List<Element>()).OfType<Wall>().ToList())
            {
                WallType wallType = wall.WallType;
                CompoundStructure structure = wallType?.Kind == WallKind.Basic ? wallType.GetCompoundStructure() : null;
                if (structure == null || structure.LayerCount < 2 || !(wall.Location is LocationCurve location) || HostsInserts(wall))
                {
                    continue;
                }

                double height = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 0.0;
                double baseOffset = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET)?.AsDouble() ?? 0.0;
                XYZ exterior = wall.Orientation;
                IList<CompoundStructureLayer> layers = structure.GetLayers();
                double fromExterior = structure.GetWidth() / 2;
                for (int i = 0; i < layers.Count; i++)
                {
                    CompoundStructureLayer layer = layers[i];
                    double offset = fromExterior - layer.Width / 2;
                    fromExterior -= layer.Width;
                    if (layer.Width <= 0)
                    {
                        continue;
                    }
                    Curve curve = location.Curve.CreateTransformed(Transform.CreateTranslation(exterior * offset));
                    WallType layerType = GetLayerType(wallType, layer, i);
                    created.Add(Wall.Create(_document, curve, layerType.Id, wall.LevelId, height, baseOffset, wall.Flipped, false));
                }
                _document.Delete(wall.Id);
            }
            return created;
        }

        private bool HostsInserts(Wall wall)
        {
            return new FilteredElementCollector(_document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Any(f => f.Host != null && f.Host.Id == wall.Id);
        }

        /// <summary>The wall type of the one layer: "type name - layer n (material)", made from the wall's type when missing.</summary>
        private WallType GetLayerType(WallType wallType, CompoundStructureLayer layer, int index)
        {
            string materialName = (_document.GetElement(layer.MaterialId) as Material)?.Name ?? layer.Function.ToString();
            string name = wallType.Name + " - " + (index + 1) + " (" + materialName + ")";
            WallType layerType = new FilteredElementCollector(_document).OfClass(typeof(WallType)).Cast<WallType>().FirstOrDefault(t => t.Name == name);
            if (layerType == null)
            {
                layerType = (WallType)wallType.Duplicate(name);
                layerType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
                {
                    new CompoundStructureLayer(layer.Width, layer.Function, layer.MaterialId)
                }));
            }
            return layerType;
        }
    }
}
