/*
 * Builds one left/right bound per frame opening from its offset side curves, lengthened at both
 * ends, and tags it with the opening's UID. It then hands the list to the shared joiner, which
 * merges bounds that overlap or lie closer than the configured join distance. A joined opening is
 * treated as one wide opening, so a single bound spans the whole group.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class NoggingsThroughOpenings
    {
        private readonly NoggingInfo _noggingInfo;
        private TotalFrame _frame;

        public NoggingsThroughOpenings(NoggingInfo noggingInfo)
        {
            _noggingInfo = noggingInfo;
        }

        public List<LeftRightCureAndBounds<Line>> GetBounds(List<FrameOpening> fOpenings, FrameVectorBase fv)
        {
            return LeftRightCureAndBoundsJoiner<Line>.Join(GetSimpleBounds(fOpenings, fv), fv.LeftToRight, _noggingInfo.Limits.JoinOpeningsIfDistanceLessThan);
        }

        private List<LeftRightCureAndBounds<Line>> GetSimpleBounds(List<FrameOpening> fOpenings, FrameVectorBase fv)
        {
            List<LeftRightCureAndBounds<Line>> result = new List<LeftRightCureAndBounds<Line>>();

            // An exception on any opening stops the loop and is passed on to the caller.
            foreach (var o in fOpenings)
            {
                Line left,right;
                // For a joined opening the bound runs from the left curve of its leftmost
                // member to the right curve of its rightmost member, and the inner edges are
                // ignored.
                if(o.IsJoinedOpening())
                {
                    var most_left = o.JoinedOpening.GetMostLeftOpening();
                    var most_right = o.JoinedOpening.GetMostRightOpening();
                    left =  most_left.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, most_left, true, true);
                    right =  most_right.OpeningInfo.GetRightCurveWithOpeningOffset(fv, most_right, true, true);
                }
                else
                {
                    left = o.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, o, true, true);
                    right = o.OpeningInfo.GetRightCurveWithOpeningOffset(fv, o, true, true);
                }

                // Start points are taken after lengthening, so the reference points come from
                // the extended lines.
                left = LineUtils.LengthenLine(left , 50, 50);
                right = LineUtils.LengthenLine(right, 50, 50);

                // For a joined opening the UID still comes from the iterated opening, not from
                // its leftmost or rightmost member.
                result.Add(new LeftRightCureAndBounds<Line>(left, right, fv.LeftToRight, left.GetEndPoint(0), right.GetEndPoint(0)) { OpeningUid = o.OpeningInfo.OpeningUID });
            }

            return result;
        }
    }
}
