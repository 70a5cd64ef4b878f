// Stands in for Revit's Autodesk.Revit.DB.CompoundStructure: the layers of a host type, from exterior to interior.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CompoundStructure
    {
        private List<CompoundStructureLayer> _layers = new List<CompoundStructureLayer>();

        private CompoundStructure() { }

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers)
        {
            CompoundStructure structure = new CompoundStructure();
            structure.SetLayers(layers);
            return structure;
        }

        public int LayerCount => _layers.Count;

        public bool IsVerticallyCompound { get; set; }

        public IList<CompoundStructureLayer> GetLayers() => _layers.Select(l => l.Copy()).ToList();

        public void SetLayers(IList<CompoundStructureLayer> layers)
        {
            _layers = layers.Select(l => l.Copy()).ToList();
            for (int i = 0; i < _layers.Count; i++) _layers[i].LayerId = i;
        }

        public double GetWidth() => _layers.Sum(l => l.Width);

        /// <summary>
        /// A bad index throws System.ArgumentOutOfRangeException from the list here, while Revit
        /// throws its own Autodesk.Revit.Exceptions.ArgumentOutOfRangeException; the two getters
        /// below behave the same way.
        /// </summary>
        public double GetLayerWidth(int layerIndex) => _layers[layerIndex].Width;

        public MaterialFunctionAssignment GetLayerFunction(int layerIndex) => _layers[layerIndex].Function;

        public ElementId GetMaterialId(int layerIndex) => _layers[layerIndex].MaterialId;

        private int _exteriorShellLayers;
        private int _interiorShellLayers;

        /// <summary>Index of the layer whose material is the structural one; -1 for none.</summary>
        public int StructuralMaterialIndex { get; set; } = -1;

        public int GetNumberOfShellLayers(ShellLayerType shellLayerType) =>
            shellLayerType == ShellLayerType.Exterior ? _exteriorShellLayers : _interiorShellLayers;

        /// <summary>The layers outside the core on that side; with none set, every layer is core.</summary>
        public void SetNumberOfShellLayers(ShellLayerType shellLayerType, int numLayers)
        {
            // No count is checked here, so a negative count or more shell layers than layers is
            // stored as given; Revit rejects an invalid count with an exception.
            if (shellLayerType == ShellLayerType.Exterior) _exteriorShellLayers = numLayers;
            else _interiorShellLayers = numLayers;
        }

        public bool IsCoreLayer(int layerIdx) => layerIdx >= _exteriorShellLayers && layerIdx < _layers.Count - _interiorShellLayers;

        /// <summary>Plain answer: the stand-in's structure is one region per layer, numbered as the layers.</summary>
        public IList<int> GetRegionsAssociatedToLayer(int layerIdx) => new List<int> { layerIdx };

        /// <summary>Plain answer: none; the stand-in keeps no grid segments splitting its layers.</summary>
        public IList<int> GetSegmentIds() => new List<int>();

        public RectangularGridSegmentOrientation GetSegmentOrientation(int segmentId) =>
            throw new Autodesk.Revit.Exceptions.ArgumentException("No such segment.");

        public IList<int> GetAdjacentRegions(int segmentId) =>
            throw new Autodesk.Revit.Exceptions.ArgumentException("No such segment.");

        internal CompoundStructure Copy()
        {
            CompoundStructure copy = new CompoundStructure { IsVerticallyCompound = IsVerticallyCompound, StructuralMaterialIndex = StructuralMaterialIndex };
            copy._exteriorShellLayers = _exteriorShellLayers;
            copy._interiorShellLayers = _interiorShellLayers;
            copy._layers = _layers.Select(l => l.Copy()).ToList();
            return copy;
        }

        private List<WallSweepInfo> _sweeps = new List<WallSweepInfo>();

        public IList<WallSweepInfo> GetWallSweepsInfo(WallSweepType wallSweepType) => _sweeps.Where(s => s.WallSweepType == wallSweepType).ToList();

        public void AddWallSweep(WallSweepInfo wallSweepInfo) => _sweeps.Add(wallSweepInfo);

        public void ClearWallSweeps(WallSweepType wallSweepType) => _sweeps.RemoveAll(s => s.WallSweepType == wallSweepType);
    }
}
