/*
 * A stud block item: the block (custom connection) whose members a stud box is built from. Written
 * from its caller StudLineModifier.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudBoxDbBlockItem
    {
        public StudBoxDbBlockItem(CustomConnectionBase block)
        {
            Block = block;
        }

        public CustomConnectionBase Block { get; }
    }
}
