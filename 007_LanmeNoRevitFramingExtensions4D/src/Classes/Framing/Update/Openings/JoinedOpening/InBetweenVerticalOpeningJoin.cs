/*
 * Wraps one record from the join analysis with its configuration, a lazily assigned identifier and
 * flags for where it sits in the joined opening and whether it is inserted from the right. Equals
 * matches on the two neighbouring items only, while IsEqualTo also requires the flags and the
 * centre item to match.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using System;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    public class InBetweenVerticalOpeningJoin : IEquatable<InBetweenVerticalOpeningJoin>
    {
        private string _uid = null;

        public CommonVerticalSegmentsBetweenJoinedOpenings InBetween { get; set; }

        public JoinedOpeningConfig Config { get; set; }

        public string Uid
        {
            get
            {
                // A GUID string is made on first read and kept, so later reads return the same
                // value until the setter replaces it. Setting null makes the next read generate a
                // fresh one.
                if (_uid == null)
                {
                    _uid = Guid.NewGuid().ToString();
                }
                return _uid;
            }
            set
            {
                _uid = value;
            }
        }

        public bool IsMostLeftInBetweenInJoinedOpening { get; set; } = false;

        public bool IsMostRightInBetweenInJoinedOpening { get; set; } = false;

        /// <summary>
        /// This is used for overlaps margins. When will be canceled from left, same must be from right
        /// </summary>
        public bool InsertFromRight { get; set; } = false;

        /// <summary>
        /// True only when the entry is inserted from the right and is not the leftmost one in the
        /// joined opening.
        /// </summary>
        public bool IsFromRightReversable { get { return !IsMostLeftInBetweenInJoinedOpening && InsertFromRight == true; } }

        /// <summary>The width of the gap between the two joined openings this in-between stands in.</summary>
        public double GapBetweenJoinedOpenings()
        {
            // Returns 0 when no in-between data is attached.
            return InBetween?.GapWidth ?? 0;
        }

        public bool Equals(InBetweenVerticalOpeningJoin other)
        {
            // Identity is the pair of left and right items, which the analyzer fills with opening
            // UIDs or side sentinels. A null InBetween, side or other entry throws inside the try
            // and yields false.
            try
            {
                return InBetween.Left.Item == other.InBetween.Left.Item &&
                InBetween.Right.Item == other.InBetween.Right.Item;
            }
            catch { }

            return false;
        }

        internal bool IsEqualTo(InBetweenVerticalOpeningJoin other)
        {
            try
            {
                // Any exception, for example a missing Common part, gives false.
                return IsMostLeftInBetweenInJoinedOpening == other.IsMostLeftInBetweenInJoinedOpening &&
                IsMostRightInBetweenInJoinedOpening == other.IsMostRightInBetweenInJoinedOpening &&
                InsertFromRight == other.InsertFromRight &&
                InBetween.Left.Item == other.InBetween.Left.Item &&
                InBetween.Common.Item == other.InBetween.Common.Item &&
                InBetween.Right.Item == other.InBetween.Right.Item;
            }
            catch { }
            return false;
        }
    }
}
