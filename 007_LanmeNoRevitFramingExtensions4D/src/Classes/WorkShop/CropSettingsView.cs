using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>The view whose crop box a new workshop view copies, by its unique id.</summary>
    [Serializable]
    public class CropSettingsView
    {
        public string ViewId { get; set; } = "";
    }
}
