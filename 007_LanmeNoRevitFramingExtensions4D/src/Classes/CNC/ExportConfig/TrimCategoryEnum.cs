/*
 * Classifies trimming curves by side, by inner or round loop, or as internal part curves.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TrimCategoryEnum
    {
        Left,
        Right,
        Bottom,
        Top,
        InnerSideLoop,
        InnerLoop,
        RoundLoop,
        InternalPartCurves
    }
}
