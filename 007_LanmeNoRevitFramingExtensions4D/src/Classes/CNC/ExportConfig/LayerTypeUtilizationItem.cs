using System;
using System.Linq;

using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig {
    /// <summary>
    /// Is used as irem in the export configuration dialog when configureing
    /// which LayerType shuld be used in which part of the export. 
    /// </summary>
    public class LayerTypeUtilizationItem {
        #region Properties
        /// <summary>
        /// Get or sets the LayerType defining the CompoundStructureLayerType to utilize or not utilize. 
        /// </summary>
        public LayerType LayerType{ get; set; } = LayerType.Framing;
        /// <summary>
        /// Gets or set the utilization of the first CompoundStructure Layer, i.e. the most exterior layer from the 
        /// CompoundStructureLayerType defined by the LayerType property.
        /// </summary>
        public bool Layer1 { get; set; } = true;
        /// <summary>
        /// Gets or set the utilization of the second CompoundStructure Layer, i.e. the second most exterior layer from the 
        /// CompoundStructureLayerType defined by the LayerType property.
        /// </summary>
        public bool Layer2 { get; set; } = true;
        /// <summary>
        /// Gets or set the utilization of the third CompoundStructure Layer, i.e. the third most exterior layer from the 
        /// CompoundStructureLayerType defined by the LayerType property.
        /// </summary>
        public bool Layer3 { get; set; } = true;
        /// <summary>
        /// Gets or set the utilization of the fourth CompoundStructure Layer, i.e. the fourth most exterior layer from the 
        /// CompoundStructureLayerType defined by the LayerType property.
        /// </summary>
        public bool Layer4 { get; set; } = true;
        /// <summary>
        /// Gets or set the utilization of the fifth CompoundStructure Layer, i.e. the fifth most exterior layer from the 
        /// CompoundStructureLayerType defined by the LayerType property.
        /// </summary>
        public bool Layer5 { get; set; } = true;
        #endregion

        #region Constructors
        /// <summary>
        /// Hiding the default parameterless constructor.
        /// </summary>
        private LayerTypeUtilizationItem() { }

        /// <summary>
        /// Constructor initializing a new LayerTypeUtilizationItem using the setup provided. 
        /// </summary>
        /// <param name="layerType">The <see cref="LayerType"/> to use as the utilization.</param>
        public LayerTypeUtilizationItem(LayerType layerType) {
            this.LayerType = layerType;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Inverses all flags of utilization from being true to false, and from being false to being true. 
        /// So this method is employed to allow for an employment of a list of items to define which layers to use or
        /// which items to not use. Meaning, if this method is invoked on an item with this utilization: 
        /// 
        /// Layer1 = true;
        /// Layer2 = false;
        /// Layer3 = false;
        /// Layer4 = true;
        /// Layer5 = true;
        /// 
        /// the resulting utilization would be: 
        /// Layer1 = false;
        /// Layer2 = true;
        /// Layer3 = true;
        /// Layer4 = false;
        /// Layer5 = false;
        /// </summary>
        public void InverseUtilization() {
            this.Layer1 = !this.Layer1;
            this.Layer2 = !this.Layer2;
            this.Layer3 = !this.Layer3;
            this.Layer4 = !this.Layer4;
            this.Layer5 = !this.Layer5;
        }
        /// <summary>
        /// Determines if this LayerTypeUtilizationItem is valid for a given layer. 
        /// </summary>
        /// <param name="layerType">The LayerType to utilize.</param>
        /// <param name="layerIndex">An-Index that identifies which compound structure layer to use. Index 1 is the "top" layer 
        /// and Index 5 is the "bottom" layer IF the wall layers are numbered from the outside toward the inside.</param>
        /// <returns>True if the item is valid for the layer setup described by the method parameters, otherwise false.</returns>
        public bool IsValidForLayer(LayerType layerType, int layerIndex) {
            return (this.LayerType == layerType && IsLayerIndexUtilized(layerIndex));
        }
        /// <summary>
        /// Determines if the underlying CompoundStructureLayerType element should utilize the 
        /// CompoundStructure at a speciifc index.
        /// </summary>
        /// <param name="layerIndex">The index of the layer, where the most exterior index equals 1.</param>
        /// <returns>True is the layer with the specified index is included or false if not.</returns>
        private bool IsLayerIndexUtilized(int layerIndex) {
            switch (layerIndex) {
                case 1:
                    return this.Layer1;
                case 2:
                    return this.Layer2;
                case 3:
                    return this.Layer3;
                case 4:
                    return this.Layer4;
                case 5:
                    return this.Layer5;
            }
            return false;
        }
        #endregion
    }
}
