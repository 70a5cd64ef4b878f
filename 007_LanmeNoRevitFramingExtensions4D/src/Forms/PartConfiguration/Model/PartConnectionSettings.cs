/*
 * What a sheathing or paneling part does at one end of its frame host, for one kind of join: how
 * far it extends past the end, whether the end piece is excluded or built in place, and where the
 * first split from that end falls (at a stud by its number, or at an offset from the end).
 */
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class PartConnectionSettings : UiGroupCaption
    {
        public double PartExtension { get; set; }

        public bool Excluded { get; set; }

        public bool BuildInPlace { get; set; }

        /// <summary>The number of the stud, counted from the end, the first split is placed on; none when not positive.</summary>
        public int SplitAtStudPossition { get; set; }

        /// <summary>The distance from the end the first split is placed at; none when not positive.</summary>
        public double SplitWithOffsetFromEnd { get; set; }

        public bool HasPreDefinedSplitPositionByStudNumber()
        {
            return SplitAtStudPossition > 0;
        }

        public bool HasPreDefinedSplitPositionWithOffsetFromEnd()
        {
            return SplitWithOffsetFromEnd.IsMoreThenZero();
        }

        public bool HasPreDefinedSplitPositionByStudNumberOrOffset()
        {
            return HasPreDefinedSplitPositionByStudNumber() || HasPreDefinedSplitPositionWithOffsetFromEnd();
        }
    }
}
