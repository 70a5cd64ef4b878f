using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views
{
    /// <summary>The view whose crop a smart view copies, by its unique id; "-1" names none.</summary>
    [Serializable]
    public class SmartViewCropSettings
    {
        public string GUID { get; set; } = "-1";
    }
}
