/*
 * Defines a ridge as a vertical frame segment placed at the center side, and provides matching
 * rules for ridge types.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class RidgeTypeExtensions
    {
        /// <summary>
        /// Any accepts every type, and an exact match always passes. An allowed value of NonSteeped
        /// also accepts NonSteepedTop and NonSteepedBottom. For example, current NonSteepedTop with
        /// allowed NonSteeped gives true, while current NonSteeped with allowed NonSteepedTop gives
        /// false.
        /// </summary>
        public static bool AllowRidge(this RidgeType current, RidgeType allowed)
        {
            return allowed == RidgeType.Any || current == allowed ||
                   allowed == RidgeType.NonSteeped && current.IsNonSteeped();
        }

        public static bool IsNonSteeped(this RidgeType ridgeType)
        {
            return ridgeType == RidgeType.NonSteeped ||
                   ridgeType == RidgeType.NonSteepedBottom ||
                   ridgeType == RidgeType.NonSteepedTop;
        }
    }

    public class Ridge : VerticalFrameSegment
    {
        public RidgeType RidgeType { get; set; } = RidgeType.NonSteeped;

        public Ridge() : base() { }

        /// <summary>
        /// The side is always Center, and RidgeType starts as NonSteeped.
        /// </summary>
        public Ridge(Curve curve, int number) : base(curve, number, FrameSide.Center)
        {
        }
    }
}
