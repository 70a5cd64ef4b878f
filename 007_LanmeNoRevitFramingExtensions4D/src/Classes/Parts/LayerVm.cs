/*
 * A frame host layer whose sheathing or paneling configuration is chosen at split time: the layer
 * as the type's structure shows it, the configurations it can take and the one chosen.
 */
using System.Collections.Generic;
using LanmeNo.Common.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
    public class LayerVm
    {
        public LayerVm(int layerNumber, string function, string material, double thickness, List<DisplayModel> configurations, string selectedConfigId)
        {
            LayerNumber = layerNumber;
            Function = function;
            Material = material;
            Thickness = thickness;
            Configurations = configurations;
            SelectedConfigId = selectedConfigId;
        }

        public int LayerNumber { get; }

        public string Function { get; }

        public string Material { get; }

        public double Thickness { get; }

        public List<DisplayModel> Configurations { get; }

        /// <summary>The GUID of the configuration chosen for the layer.</summary>
        public string SelectedConfigId { get; set; }
    }
}
