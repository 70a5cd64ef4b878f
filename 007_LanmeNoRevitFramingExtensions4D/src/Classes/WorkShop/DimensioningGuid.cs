using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>The id of a dimensioning configuration; "-1" names none.</summary>
    [Serializable]
    public class DimensioningGuid
    {
        public string GUID { get; set; } = "-1";
    }
}
