/*
 * How the hosts of a T join meet: the plain T, or a cross where hosts meet the main host from both
 * of its sides at the same place.
 */
namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public enum TJoinConnectionType
    {
        Standard,
        Cross
    }
}
