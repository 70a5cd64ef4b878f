// Stands in for Revit's Autodesk.Revit.DB.TextAlignFlags.
namespace Autodesk.Revit.DB
{
    [System.Flags]
    public enum TextAlignFlags { TEF_ALIGN_LEFT = 0x1, TEF_ALIGN_RIGHT = 0x2, TEF_ALIGN_CENTER = 0x4, TEF_ALIGN_TOP = 0x8, TEF_ALIGN_BOTTOM = 0x10, TEF_ALIGN_MIDDLE = 0x20 }
}
