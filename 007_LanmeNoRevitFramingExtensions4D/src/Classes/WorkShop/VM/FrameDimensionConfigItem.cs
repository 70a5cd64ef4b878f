using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>One dimensioned frame part: the dimension type it is dimensioned with, chosen from the types offered.</summary>
    public class FrameDimensionConfigItem
    {
        public List<ElementIdAndName> DimensionTypes { get; private set; } = new List<ElementIdAndName>();

        public ElementIdAndName SelectedDimensionType { get; set; }

        /// <summary>Offers the types; a selection no longer offered falls back to the first (default) entry.</summary>
        public void SetDimensionTypes(List<ElementIdAndName> dimensionTypes)
        {
            DimensionTypes = dimensionTypes ?? new List<ElementIdAndName>();
            SelectedDimensionType = DimensionTypes.FirstOrDefault(x => SelectedDimensionType != null && x.Id == SelectedDimensionType.Id)
                                    ?? DimensionTypes.FirstOrDefault(x => x.Id == ElementId.InvalidElementId)
                                    ?? DimensionTypes.FirstOrDefault();
        }
    }
}
