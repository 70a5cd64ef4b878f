/*
 * Lines a rotated member group up with the group before it by carrying state across groups. Calls
 * must come in order for each group: OnNewGroupStart, then OnYTranslationCalculated for each item,
 * then OnNewGroupEnd. OnNewGroupEnd stores the last item's translations of a rotated group so the
 * next group can join onto it.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinYRotatedJoinToPreviousCalculator
    {
        RotatedYCustomJoinItemTranslations? _previousGroupYTranslationToLastElementsEnd;

        XYZ _lastDelta = XYZ.Zero;
        /// <summary>
        /// The stored group is forgotten unless this group is rotated, keeps the same rotated
        /// position, and that position allows join-to-previous. The delta always restarts at zero.
        /// </summary>
        public void OnNewGroupStart(CustomJoinItemWithType groupItem)
        {
            if (!groupItem.JoinItemDefinition.Rotate90 ||
                (_previousGroupYTranslationToLastElementsEnd != null &&
                 (groupItem.JoinItemDefinition.RotatedPosition != _previousGroupYTranslationToLastElementsEnd.RotatedPosition ||
                  !groupItem.JoinItemDefinition.RotatedPosition.IsRotatedPositionAllowedForJoinToPrevious())))
            {
                _previousGroupYTranslationToLastElementsEnd = null;
            }
            _lastDelta = XYZ.Zero;
        }

        /// <summary>
        /// For join-with-previous items, the first item computes the previous end minus its own
        /// start, and every later item reuses that delta so the group shifts together. For example,
        /// an end at 5 and a start at 3 give 2.
        /// </summary>
        public void OnYTranslationCalculated(CustomJoinItemWithType groupItem, int indexInGroup, RotatedYCustomJoinItemTranslations yTranslation)
        {
            if (groupItem.JoinItemDefinition.AllignType == JoinItemAllignType.JoinWithPrevious)
            {
                if (indexInGroup == 0 && _previousGroupYTranslationToLastElementsEnd != null)
                {
                    _lastDelta = _previousGroupYTranslationToLastElementsEnd.TranslationToEnd -
                                 yTranslation.TranslationToStart;
                }

                yTranslation.SetDelta(_lastDelta);
            }
        }

        public void OnNewGroupEnd(CustomJoinItemWithType groupItem, int indexInGroup, RotatedYCustomJoinItemTranslations yTranslation)
        {
            if (groupItem.JoinItemDefinition.Rotate90 && indexInGroup == (groupItem.JoinItemDefinition.Count - 1))
            {
                _previousGroupYTranslationToLastElementsEnd = yTranslation;
            }
        }
    }
}
