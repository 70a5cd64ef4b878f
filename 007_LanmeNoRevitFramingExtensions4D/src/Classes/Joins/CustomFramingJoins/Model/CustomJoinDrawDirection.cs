/*
 * Side a custom join is drawn from, kept in its filing identity.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public enum CustomJoinDrawDirection
    {
        LeftToRight,
        Left,
        Right
    }
}
