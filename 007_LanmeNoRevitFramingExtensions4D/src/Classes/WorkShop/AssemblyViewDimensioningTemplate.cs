using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>The dimensioning configuration a workshop view is dimensioned by.</summary>
    [Serializable]
    public class AssemblyViewDimensioningTemplate
    {
        public DimensioningGuid DimensioningGUID { get; set; } = new DimensioningGuid();
    }
}
