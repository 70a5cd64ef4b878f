/*
 * The size of one sheathing sheet: its width and length, and the widths and lengths left for a sheet once the gap
 * between sheets is taken off. A sheet laid the other way is flipped (width and length swap) while parts are
 * split, and flipped back before the configuration is stored. Written from the part splitting and merging
 * callers.
 */
using System.Xml.Serialization;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
    public class SheetDimensions
    {
        public double Width { get; set; }

        public double Length { get; set; }

        [XmlIgnore]
        public bool IsFlipped { get; private set; }

        /// <summary>
        /// Lays the sheet the other way (flipped) or back (not flipped); width and length swap when the state
        /// changes.
        /// </summary>
        public void Flip(bool flipped = false)
        {
            if (IsFlipped == flipped) return;
            (Width, Length) = (Length, Width);
            IsFlipped = flipped;
        }

        public double GetWidth(double gap = 0) => Width - gap;

        public double GetLength(double gap = 0) => Length - gap;

        /// <summary>
        /// Whether a piece of the two dimensions fits on one sheet, laid either way.
        /// </summary>
        public bool AllowsDimensions(double dimensionOne, double dimensionTwo)
        {
            bool Fits(double a, double b) => DoubleUtilities.IsLessOrEqual(a, Length) && DoubleUtilities.IsLessOrEqual(b, Width);
            return Fits(dimensionOne, dimensionTwo) || Fits(dimensionTwo, dimensionOne);
        }
    }
}
