/*
 * Questions about an opening-to-opening join type that the configuration window asks.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    public static class OpeningOpeningJoinTypeUtils
    {
        /// <summary>A join of two openings: window to window or door to window, not Invalid.</summary>
        public static bool IsValidOpeningJoinType(OpeningOpeningJoinType joinType) =>
            joinType == OpeningOpeningJoinType.WindowToWindow || joinType == OpeningOpeningJoinType.DoorToWindow;
    }
}
