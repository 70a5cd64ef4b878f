/*
 * The noggings that run through an opening's width (above its header or below its sill): their
 * middle lies between the opening's left and right sides (with the opening offsets; the outer sides
 * of a joined opening). A preassembled opening module takes them in. Written from
 * OpeningsFmModuleWriter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public static class NoggingsThroughOpeningShouldBeInOpeningFmModule
    {
        public static List<FamilyInstance> GetAttachedNoggingThroughOpening(FrameOpening fOpening, TotalFrame frame, Document doc)
        {
            var result = new List<FamilyInstance>();
            try
            {
                var fv = frame.CommonWallFrameInfo.FrameV;
                var leftOpening = fOpening.IsJoinedOpening() ? fOpening.JoinedOpening.GetMostLeftOpening() : fOpening;
                var rightOpening = fOpening.IsJoinedOpening() ? fOpening.JoinedOpening.GetMostRightOpening() : fOpening;
                var left = leftOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, leftOpening, true, true);
                var right = rightOpening.OpeningInfo.GetRightCurveWithOpeningOffset(fv, rightOpening, true, true);
                if (left == null || right == null)
                    return result;
                var from = left.GetEndPoint(0).DotProduct(fv.LeftToRight);
                var to = right.GetEndPoint(0).DotProduct(fv.LeftToRight);
                if (from > to)
                    (from, to) = (to, from);

                foreach (var nogging in frame.GetHorizontalNoggingBeams(doc))
                {
                    var curve = nogging?.GetLocationCurveCurve();
                    if (curve == null)
                        continue;
                    var middle = curve.Evaluate(0.5, true).DotProduct(fv.LeftToRight);
                    if (middle > from && middle < to)
                        result.Add(nogging);
                }
            }
            catch
            {
            }
            return result;
        }
    }
}
