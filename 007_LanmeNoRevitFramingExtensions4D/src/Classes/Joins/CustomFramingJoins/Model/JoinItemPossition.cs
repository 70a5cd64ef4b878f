/*
 * Where a join item stands; Standart, Center and Normal belong to both ridge sides.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public enum JoinItemPossition
    {
        Standart,
        Center,
        ExternalSide1,
        InternalSide1,
        Normal
    }
}
