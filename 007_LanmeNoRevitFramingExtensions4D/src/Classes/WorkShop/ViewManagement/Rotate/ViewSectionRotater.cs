using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>Turns section views.</summary>
    public class ViewSectionRotater
    {
        /// <summary>Turns the section's viewer half a turn about its up direction, so it looks from the other side.</summary>
        public void FlipSectionViewer180(ViewSection section)
        {
            BoundingBoxXYZ cropBox = section?.CropBox;
            if (cropBox == null)
                return;
            Transform transform = cropBox.Transform ?? Transform.Identity;
            cropBox.Transform = Transform.CreateRotationAtPoint(transform.BasisY, System.Math.PI, transform.Origin).Multiply(transform);
            section.CropBox = cropBox;
        }
    }
}
