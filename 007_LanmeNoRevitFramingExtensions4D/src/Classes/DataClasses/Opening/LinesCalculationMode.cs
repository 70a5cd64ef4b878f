/*
 * Whether the lines of an opening's members are worked out for the members themselves or only for
 * the preview.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum LinesCalculationMode
    {
        Normal,
        OnlyPreview
    }
}
