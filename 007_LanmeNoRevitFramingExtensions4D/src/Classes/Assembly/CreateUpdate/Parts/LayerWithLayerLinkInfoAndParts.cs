using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    /// <summary>A layer with its linked framing configuration and the parts made from it.</summary>
    public class LayerWithLayerLinkInfoAndParts
    {
        public LayerAndLayersLinkInfo LayerWithLinkInfo { get; set; }

        public List<Part> Parts { get; set; } = new List<Part>();
    }
}
