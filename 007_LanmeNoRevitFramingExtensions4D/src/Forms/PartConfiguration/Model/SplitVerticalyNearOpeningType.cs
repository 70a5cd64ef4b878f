/*
 * Where sheathing is split vertically beside an opening: not at all, on the opening's side (with
 * its offset), or on the nearest vertical element or the nearest king stud outside it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum SplitVerticalyNearOpeningType
    {
        None,
        OnOpeningSide,
        OnNearestVerticalElement,
        OnNearestKing,
    }
}
