using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>The spot dimensions placed in a workshop view.</summary>
    [Serializable]
    public class ViewSpotDimensions
    {
        public List<SpotDimensionInstance> SpotDimensions { get; set; } = new List<SpotDimensionInstance>();
    }
}
