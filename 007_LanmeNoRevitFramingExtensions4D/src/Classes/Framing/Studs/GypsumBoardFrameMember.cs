/*
 * One member of the stud block that a gypsum board is fixed to, as StudLineModifier reads it:
 * whether it blocks a T join box and whether it belongs to an opening block.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public partial class GypsumBoardFrameMember
    {
        public bool IsBlockingTjoinBox { get; set; }
        public bool IsOpeningBlock { get; set; }
    }
}
