/*
 * Turns vertical opening nogging bounds into left/right bound pairs, each carrying its vertical
 * segment tuple, then merges them with the shared joiner using the nogging limits' join distance.
 * Each pair's reference points are the start points of the left and right segments' profile lines,
 * and the ordering and merging along the frame's left-to-right vector follow from those points.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class NoggingsThroughOpeningsVertical
    {
        private readonly NoggingInfo _noggingInfo;
        private TotalFrame _frame;

        public NoggingsThroughOpeningsVertical(NoggingInfo noggingInfo)
        {
            _noggingInfo = noggingInfo;
        }

        public List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> GetBounds(List<VerticalOpeningNoggingBounds> bounds, FrameVectorBase fv)
        {
            // The same LeftToRight vector orders the bounds here and is also stored in each bound
            // built by GetSimpleBounds.
            return LeftRightCureAndBoundsJoiner<Tuple<VerticalFrameSegment, string, string>>.Join(GetSimpleBounds(bounds, fv), fv.LeftToRight, _noggingInfo.Limits.JoinOpeningsIfDistanceLessThan);
        }

        private List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> GetSimpleBounds(List<VerticalOpeningNoggingBounds> bounds, FrameVectorBase fv)
        {
            List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> result = new List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>>();

            // An exception from any item ends the loop and is passed on to the caller, so no
            // partial list is returned.
              
            foreach (var item in bounds)
            {
                Line left = item.Left.Item1.ProfileCurve.GetLine();
                Line right = item.Right.Item1.ProfileCurve.GetLine();
                // The whole tuples are kept as the left and right payloads, so callers can
                // reach the segment and both strings of each side.
                result.Add(new LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>(item.Left, item.Right, fv.LeftToRight, left.GetEndPoint(0), right.GetEndPoint(0)));
            }

            return result;
        }
    }
}
