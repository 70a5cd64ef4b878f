/*
 * A joined opening written as one frame module per opening in the join (the tool setting
 * "SeparateJoinedOpeningsFmModules"): each member of the joined opening goes to the opening whose
 * middle lies nearest to the member's middle along the frame; each opening's module takes that
 * opening's type and mark. Written from OpeningsFmModuleWriter and FrameModulesExporter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public static class JoinedOpeningSeparateOpeningsFmModuleWriter
    {
        /// <summary>
        /// Builds the modules with GetSeparateFmModules and writes each module's type and mark onto
        /// its members. A module whose list is empty writes nothing, and a failure on one element
        /// does not stop the others.
        /// </summary>
        public static void SetFmModuleParameters(JoinedFrameOpening jOpening, Document doc, TotalFrame frame, string wallMark,
            JoinedOpeningUpdater updater, string fmModuleType, string fmModuleMark, string openingMark, string openingNumberText,
            FrameOpeningsNumberer numberer)
        {
            foreach (var module in GetSeparateFmModules(jOpening, doc, frame, wallMark, updater, fmModuleType, fmModuleMark,
                         openingMark, openingNumberText, numberer))
            {
                module.Elements.SetFmModuleParameters(module.ModuleType, module.Mark);
            }
        }

        public static List<FrameModule> GetSeparateFmModules(JoinedFrameOpening jOpening, Document doc, TotalFrame frame, string wallMark,
            JoinedOpeningUpdater updater, string fmModuleType, string fmModuleMark, string openingMark, string openingNumberText,
            FrameOpeningsNumberer numberer)
        {
            var result = new List<FrameModule>();
            try
            {
                // A missing frame vector set, opening list or document throws here and is caught
                // below, so the result stays empty.
                var fv = frame.CommonWallFrameInfo.FrameV;
                var openings = jOpening.OpeningsInJoin;
                // Both lists run parallel to the openings: index i is the opening's middle (null
                // when a side curve is missing) and the beams it collects.
                var middles = openings.Select(opening => GetMiddle(opening, fv)).ToList();
                var membersByOpening = openings.Select(_ => new List<FamilyInstance>()).ToList();
                foreach (var beam in jOpening.GetAllBeams(doc))
                {
                    var curve = beam?.GetLocationCurveCurve();
                    if (curve == null)
                        continue;
                    // Normalized parameter 0.5 is the curve's midpoint, projected onto the frame's
                    // left-to-right axis to give one coordinate.
                    var middle = curve.Evaluate(0.5, true).DotProduct(fv.LeftToRight);
                    int nearest = -1;
                    for (int i = 0; i < middles.Count; i++)
                    {
                        if (middles[i] == null)
                            continue;
                        // The comparison is strict, so a tie keeps the earlier opening. With
                        // middles 2.0 and 6.0 and a beam middle of 4.0, both distances are 2 and
                        // the beam goes to index 0.
                        if (nearest < 0 || Math.Abs(middles[i].Value - middle) < Math.Abs(middles[nearest].Value - middle))
                            nearest = i;
                    }
                    // When every middle is null, no opening is nearest and the beam stays out of
                    // all modules.
                    if (nearest >= 0)
                        membersByOpening[nearest].Add(beam);
                }

                const string spacer = " ";
                for (int i = 0; i < openings.Count; i++)
                {
                    var type = OpeningsFmModuleWriter.GetSingleOpeningFmModuleType(openings[i], doc);
                    var mark = ParameterUtilsAc.GetMark(openings[i].OpeningInfo.GetOpening(doc));
                    // With type "W", wall mark "A1", opening mark "O" and number text "3", the
                    // first opening gets "W A1 O 3.1"; the suffix after the dot counts from 1 in
                    // join order.
                    var moduleMark = $"{type}{spacer}{wallMark}{spacer}{mark}{spacer}{openingNumberText}.{i + 1}";
                    // Every opening gets a module, even one with no beams assigned.
                    result.Add(new FrameModule(membersByOpening[i], moduleMark, type, FrameModuleSide.Undefined));
                }
            }
            catch
            {
            }
            // On an exception, the modules added before the failure are still returned.
            return result;
        }

        /// <summary>The middle of the opening between its sides (with the opening offsets) along the frame, or null.</summary>
        private static double? GetMiddle(FrameOpening opening, FrameVectors fv)
        {
            var left = opening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, opening, true, true);
            var right = opening.OpeningInfo.GetRightCurveWithOpeningOffset(fv, opening, true, true);
            if (left == null || right == null)
                return null;
            // Averages the start points of both side curves on the axis: with the left at 10 and
            // the right at 14, the middle is 12.
            return (left.GetEndPoint(0).DotProduct(fv.LeftToRight) + right.GetEndPoint(0).DotProduct(fv.LeftToRight)) / 2;
        }
    }
}
