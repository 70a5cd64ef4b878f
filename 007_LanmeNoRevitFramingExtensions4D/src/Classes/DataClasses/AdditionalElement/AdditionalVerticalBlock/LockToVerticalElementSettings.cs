using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{

    /// <summary>
    /// Lock settings for a vertical element: the reference it is measured from, the insert
    /// direction, and the offset, distance and spacing values. A copy constructor copies every
    /// field, including Tag, and GetSide maps the direction to a frame side.
    /// </summary>
    public class LockToVerticalElementSettings : IVerticalElementLockToElementSettings
    {
        public MeasureDirection LockDirectionForm { get; set; }
        public InsertDirection DirectionFromSelected { get; set; }
        public double Offset { get; set; }
        public double DistanceFromLock { get; set; }
        /// <summary>
        /// New instances start with a spacing of 1 rather than 0; the copy constructor carries the
        /// source value.
        /// </summary>
        public double Spacing { get; set; } = 1;
        public string Tag = string.Empty;

        public LockToVerticalElementSettings()
        {
        }
        public LockToVerticalElementSettings(LockToVerticalElementSettings other)
        {
            LockDirectionForm=other.LockDirectionForm;
            DirectionFromSelected = other.DirectionFromSelected;
            Offset = other.Offset;
            DistanceFromLock = other.DistanceFromLock;
            Spacing = other.Spacing;
            Tag = other.Tag;
        }

        /// <summary>
        /// FromTopToBottom maps to FrameSide.Left, and every other insert direction maps to
        /// FrameSide.Right.
        /// </summary>
        public FrameSide GetSide()
        {
            if (DirectionFromSelected != InsertDirection.FromTopToBottom)
            {
                return FrameSide.Right;
            }

            return FrameSide.Left;


        }
    }
}
