/*
 * Pairs the higher and lower profile segments that meet at a corner ridge with a vector toward the
 * lower side. Its only method routes a join-item position to one of the two segments.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class CornerRidgeHelper
    {
        public readonly ProfileSegment HigherSegment;
        public readonly ProfileSegment LowerSegment;
        public readonly XYZ VectorToLowerSide;

        public CornerRidgeHelper(ProfileSegment higherSegment, ProfileSegment lowerSegment, XYZ vectorToLowerSide)
        {
            HigherSegment = higherSegment;
            LowerSegment = lowerSegment;
            VectorToLowerSide = vectorToLowerSide;
        }

        /// <summary>
        /// Positions for which IsRidgeHigherSide is true get HigherSegment. Every other position,
        /// including any non-ridge one, gets LowerSegment.
        /// </summary>
        public ProfileSegment GetConnectingSegment(JoinItemPossition position)
        {
            return position.IsRidgeHigherSide() ? HigherSegment : LowerSegment;
        }
    }
}
