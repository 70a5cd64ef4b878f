/*
 * Decides whether a plate of one kind (top plate, top cover, bottom plate, bottom pad) may be
 * placed on an insert curve: the tool settings can allow a kind only on horizontal or only on
 * sloped curves, and a vertical plate no longer than the bottom stud's minimal length is dropped.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class HorizontalVerticalPlateLimits
    {
        private readonly TotalFrame _frame;
        private readonly bool _allowOnlyOnSloped;
        private readonly bool _allowOnlyOnHorizontal;

        private HorizontalVerticalPlateLimits(TotalFrame frame, bool allowOnlyOnSloped, bool allowOnlyOnHorizontal)
        {
            _frame = frame;
            _allowOnlyOnSloped = allowOnlyOnSloped;
            _allowOnlyOnHorizontal = allowOnlyOnHorizontal;
        }

        /// <summary>
        /// The limits of the plate kind the stud type names; any other type takes the bottom plate's.
        /// </summary>
        public static HorizontalVerticalPlateLimits Create(TotalFrame frame, StudType studType)
        {
            var settings = frame.CommonWallFrameInfo.ToolsSettings;
            switch (studType)
            {
                case StudType.TopStud:
                    return new HorizontalVerticalPlateLimits(frame, settings.TopPlateAllowOnlyOnSloped, settings.TopPlateAllowOnlyOnHorizontal);
                case StudType.TopCover:
                    return new HorizontalVerticalPlateLimits(frame, settings.TopCoverAllowOnlySloped, settings.TopCoverAllowOnlyOnHorizontal);
                case StudType.BottomPad:
                    return new HorizontalVerticalPlateLimits(frame, settings.BottomPadAllowOnlyOnSloped, settings.BottomPadAllowOnlyOnHorizontal);
                default:
                    return new HorizontalVerticalPlateLimits(frame, settings.BottomPlateAllowOnlyOnSloped, settings.BottomPlateAllowOnlyOnHorizontal);
            }
        }

        /// <summary>
        /// False for a missing curve, a curve the horizontal/sloped limit excludes, or a too short
        /// vertical curve.
        /// </summary>
        public bool IsSegmentAllowed(FramingBeam framingBeam, Curve insertCurve)
        {
            if (insertCurve == null)
                return false;

            // Only one limit set restricts: a horizontal curve needs "only horizontal", a sloped one
            // "only sloped".
            if (_allowOnlyOnHorizontal != _allowOnlyOnSloped)
            {
                bool isHorizontal = _frame.CommonWallFrameInfo.FrameV.LeftToRight.IsVectorsEqualAnySide(insertCurve.GetVectorOfCurve());
                if (isHorizontal ? !_allowOnlyOnHorizontal : !_allowOnlyOnSloped)
                    return false;
            }

            return !FullTopBottomProfileUpdaterBase.IfVerticalAndLengthIsLessThenMinAllowed(_frame, insertCurve);
        }
    }
}
