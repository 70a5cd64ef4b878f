/*
 * Sorts HorizontalDirection and VerticalDirection values into measure-based groups. IsByMeasure
 * accepts the plain ByMeasure value and the two side-specific by-measure values. IsToSideByMeasure
 * accepts only the side-specific pair. Any other value, including ones added to the enums later,
 * falls to the default branch and yields false.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    public static class HorizontalDirectionExtensions
    {
        public static bool IsByMeasure(this HorizontalDirection enu)
        {
            switch (enu)
            {
                case HorizontalDirection.LeftByMeasure:
                case HorizontalDirection.RightByMeasure:
                case HorizontalDirection.ByMeasure: return true;
                default: return false;
            }
        }
        
        /// <summary>
        /// This is a strict subset of IsByMeasure. HorizontalDirection.ByMeasure returns true there
        /// but false here, so a caller can tell a side-bound measure from a general one.
        /// </summary>
        public static bool IsToSideByMeasure(this HorizontalDirection enu)
        {
            switch (enu)
            {
                case HorizontalDirection.LeftByMeasure:
                case HorizontalDirection.RightByMeasure: return true;
                default: return false;
            }
        }
        
    }
    
    public static class VerticalDirectionExtensions
    {
        public static bool IsByMeasure(this VerticalDirection enu)
        {
            switch (enu)
            {
                case VerticalDirection.BottomByMeasure:
                case VerticalDirection.TopByMeasure:
                case VerticalDirection.ByMeasure: return true;
                default: return false;
            }
        }
        
        /// <summary>
        /// This mirrors the horizontal rule: Bottom and Top by-measure values count as side-bound,
        /// while plain ByMeasure does not.
        /// </summary>
        public static bool IsToSideByMeasure(this VerticalDirection enu)
        {
            switch (enu)
            {
                case VerticalDirection.BottomByMeasure:
                case VerticalDirection.TopByMeasure: return true;
                default: return false;
            }
        }
        
    }
}
