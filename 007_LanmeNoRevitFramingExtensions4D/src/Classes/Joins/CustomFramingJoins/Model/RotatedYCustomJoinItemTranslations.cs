/*
 * Where a member turned by 90 degrees stands across the join: the translations from the join's
 * x axis to its near face, its middle and its far face along the y axis. A delta set on it (to
 * join it onto the group before) moves all three.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class RotatedYCustomJoinItemTranslations
    {
        private readonly XYZ _toStart;
        private readonly XYZ _toCenter;
        private readonly XYZ _toEnd;
        private XYZ _delta = XYZ.Zero;

        public RotatedYCustomJoinItemTranslations(JoinItemRotatedPositionType rotatedPosition, XYZ toStart, XYZ toCenter, XYZ toEnd)
        {
            RotatedPosition = rotatedPosition;
            _toStart = toStart;
            _toCenter = toCenter;
            _toEnd = toEnd;
        }

        public JoinItemRotatedPositionType RotatedPosition { get; }

        public XYZ TranslationToStart => _toStart + _delta;

        public XYZ TranslationToCenter => _toCenter + _delta;

        public XYZ TranslationToEnd => _toEnd + _delta;

        public void SetDelta(XYZ delta)
        {
            _delta = delta ?? XYZ.Zero;
        }
    }
}
