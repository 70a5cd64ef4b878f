/*
 * How the exported elements are named, one entry for each kind of host layer.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class ElementIdNameConfig
    {
        public List<ElementIdNameConfigItem> ConfigItems { get; set; } = new List<ElementIdNameConfigItem>();
    }
}
