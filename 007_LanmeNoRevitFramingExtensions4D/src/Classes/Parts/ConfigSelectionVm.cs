/*
 * The layers whose configuration the user picks before their parts are split.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
    public class ConfigSelectionVm
    {
        public ConfigSelectionVm(List<LayerVm> layers)
        {
            Layers = layers;
        }

        public List<LayerVm> Layers { get; }
    }
}
