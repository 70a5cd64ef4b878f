/*
 * Which L/T joins a rule of a join connection type takes: all of them (0, what an unset value
 * reads as), only the L joins or only the T joins.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LTJoinsConnectionSubtype
    {
        All,
        LJoins,
        TJoins
    }
}
