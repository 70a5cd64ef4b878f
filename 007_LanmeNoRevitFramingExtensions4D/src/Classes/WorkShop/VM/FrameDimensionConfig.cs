using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>The framing dimension settings: one item per dimensioned frame part, and the dimension types they may use.</summary>
    public class FrameDimensionConfig
    {
        public List<ElementIdAndName> AllDimensionTypes { get; set; } = new List<ElementIdAndName>();

        public List<FrameDimensionConfigItem> FrameDimensionsConfigItems { get; set; } = new List<FrameDimensionConfigItem>();
    }
}
