/*
 * Holds the block (custom connection) the middle stud is spaced with and hands it out as a stud
 * block item. Written from its caller StudLineModifier (through MiddleStudBlockManager.Spacer).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class MiddleStudSpacer
    {
        public CustomConnectionBase Block { get; set; }

        /// <summary>The block as a stud block item; null while no block is set.</summary>
        public StudBoxDbBlockItem GetStudBlockItem()
        {
            return Block == null ? null : new StudBoxDbBlockItem(Block);
        }
    }
}
