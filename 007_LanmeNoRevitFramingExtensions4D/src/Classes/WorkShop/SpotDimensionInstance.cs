using System;
using LanmeNo.Common.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>A spot dimension placed in a workshop view.</summary>
    [Serializable]
    public class SpotDimensionInstance
    {
        public PersistableElement SpotDimension { get; set; }
    }
}
