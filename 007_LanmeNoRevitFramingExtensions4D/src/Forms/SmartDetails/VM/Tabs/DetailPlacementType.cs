/*
 * Point-based or line-based placement; 0, the default, is Undefined.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public enum DetailPlacementType
    {
        Undefined = 0,
        PointBased = 1,
        LineBased = 2
    }
}
