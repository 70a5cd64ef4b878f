/*
 * Nine reference positions, three per axis (left to right, front to back, bottom to top), numbered
 * 0 to 8.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
    public enum SpecialReferenceType
    {
        Left,
        CenterLR,
        Right,
        Front,
        CenterFB,
        Back,
        Bottom,
        CenterElevation,
        Top, 
    }
}
