/*
 * One layer of a frame as the CNC export collects it: where it lies from the core, its place in
 * the layer order, its designation and framing direction, the type the host's layer configuration
 * gives it, the material and function of its compound-structure layer, and the elements and parts
 * collected in it. The setters return the layer, so that a new layer is described in one chain.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public partial class FrameLayerM
    {
        private Material _layerMaterial;
        private MaterialFunctionAssignment _layerFunction = MaterialFunctionAssignment.None;
        private bool _isSheathingByConfig;

        public bool IsExteriorFromCore { get; set; }

        public int LayerIndex { get; set; }

        public LayerDesignationType LayerDesignation { get; private set; }

        public ConfigurationType FramesConfigType { get; private set; }

        public FrameLayerType LayerTypeFromConfig { get; set; }

        public bool IsVirtualByCompoundLayerStructureInfo { get; private set; }

        public bool WasSplitAdditionallySplitToParts { get; private set; }

        public List<Part> LayerParts { get; set; } = new List<Part>();

        public FrameLayerM SetIsVirtualByCompoundLayerStructureInfo(bool isVirtual)
        {
            IsVirtualByCompoundLayerStructureInfo = isVirtual;
            return this;
        }

        public FrameLayerM SetLayerMaterial(Material material)
        {
            _layerMaterial = material;
            return this;
        }

        public Material GetLayerMaterial() => _layerMaterial;

        public FrameLayerM SetLayerFunction(MaterialFunctionAssignment function)
        {
            _layerFunction = function;
            return this;
        }

        public MaterialFunctionAssignment GetLayerFunction() => _layerFunction;

        public FrameLayerM SetFrameLayerType(FrameLayerType layerType)
        {
            LayerTypeFromConfig = layerType;
            return this;
        }

        public FrameLayerM SetFrameConfigurationType(ConfigurationType configurationType)
        {
            FramesConfigType = configurationType;
            return this;
        }

        public FrameLayerM SetLayerDesignationType(LayerDesignationType designation)
        {
            LayerDesignation = designation;
            InitialLayerDesignation = designation;
            return this;
        }

        public FrameLayerM SetIsSheathingByConfig(bool isSheathing)
        {
            _isSheathingByConfig = isSheathing;
            return this;
        }

        public bool IsSheatingByConfig() => _isSheathingByConfig;

        public FrameLayerM SetWasSplitAdditionallySplitToParts(bool wasSplit)
        {
            WasSplitAdditionallySplitToParts = wasSplit;
            return this;
        }
    }
}
