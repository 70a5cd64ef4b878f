/*
 * The diagonal braces a join item places instead of members (an item marked IsDiagonalBraceGroup):
 * the offset of the braces and of their supports.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class JoinItemDiagonalBraceGroupSettings
    {
        public double Offset { get; set; }

        public double SupportOffset { get; set; }
    }
}
