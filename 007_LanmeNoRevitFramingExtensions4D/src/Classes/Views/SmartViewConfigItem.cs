using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views
{
    /// <summary>
    /// One smart (free detail) view of a frame host: a section, callout or 3D view made around the
    /// selected elements, with its crop and rotation.
    /// </summary>
    [Serializable]
    public class SmartViewConfigItem : AssemblyViewConfigItem
    {
        public SmartViewConfigItem()
        {
            CreateView = false;
            CreateFreeView = true;
        }

        public int ViewNumber { get; set; }

        public ViewSectionRotation ViewSectionRotationType { get; set; } = ViewSectionRotation.DoNotRotate;

        public bool RotateSlopedElements { get; set; }

        public bool CropRegionVisible { get; set; }

        public bool CropViewEnabled { get; set; } = true;

        public SmartViewCropSettings CropSettings { get; set; } = new SmartViewCropSettings();

        /// <summary>Marks the view as made by the item and applies its template and crop flags.</summary>
        public void SetViewByConfig(View view, SmartViewConfig viewConfig, AssemblyData assemblyData, SmartViewConfigItem itemConfig)
        {
            if (view == null)
                return;
            SetViewByConfig(view, (AssemblyViewConfig)null, assemblyData, false, true, "", true, false);
            try
            {
                view.CropBoxActive = (itemConfig ?? this).CropViewEnabled;
                view.CropBoxVisible = (itemConfig ?? this).CropRegionVisible;
            }
            catch
            {
            }
        }
    }
}
