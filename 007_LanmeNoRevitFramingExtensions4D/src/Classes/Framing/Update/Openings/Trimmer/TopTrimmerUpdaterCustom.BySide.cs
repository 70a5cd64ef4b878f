/*
 * The by-side pieces of TopTrimmerUpdaterCustom, written from their callers (its own Update and
 * TopTrimmerJoinedOpeningUpdaterCustom) and from the top cripple's line provider beside them: a top
 * trimmer stands on the header at the side of the opening and runs up to what stops it, as a top
 * cripple does.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.ElementUtils.StorageClasses;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public partial class TopTrimmerUpdaterCustom
    {
        /// <summary>
        /// One side of the opening: the segment's ends are shifted back against the push vector by
        /// the side offset, and each item of the side's block gets its own line and beam slot, as
        /// the joined-opening overload does with this opening's uid and header.
        /// </summary>
        protected void Update(VerticalFrameSegment segment, CustomConnectionBase block, XYZ pushVector, double offset)
        {
            try
            {
                if (segment?.ProfileCurve == null)
                {
                    return;
                }

                var openingUid = _fOpening.OpeningInfo.OpeningUID;
                var openingHeader = new SharedSegmentAndHeader(_fOpening, _doc, _frame);
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, block.Definition.GetTotalBeamCount(), _doc);

                var vec = pushVector.Negate() * offset;
                var start = segment.ProfileCurve.GetStartPoint().Add(vec);
                var end = segment.ProfileCurve.GetEndPoint().Add(vec);
                var topBottomVec = _frame.CommonWallFrameInfo.FrameV.BottomToTop;

                int counter = 0;
                var analyzer = new CustomJoinAnalyzer(block, _frameManager);
                foreach (var jit in analyzer.AnalyzeT(start, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal, _frame.CommonWallFrameInfo.FrameV.Normal))
                {
                    var insertLine = GetTopTrimmerInsertLine(segment, openingHeader, openingUid, end.Add(jit.TranslationFromZeroXAxis), topBottomVec, counter,
                        start.Add(jit.TranslationFromZeroXAxis), jit, out var topIntersectCustom, out bool headerExists, out var symbolLengthCut, out var packExtensionCut);

                    var elementCutLength = insertLine.GetLength() - packExtensionCut / 2 - symbolLengthCut / 2;
                    var skip = elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TopTrimmerStud);

                    Update(segment, counter, skip, VectorUtils.GetVectorOfCurve(insertLine), topBottomVec,
                        headerExists, insertLine, jit, topIntersectCustom, openingUid, elementCutLength, openingHeader);
                    counter++;
                }

                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, block);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The line of the trimmer standing on the header at endPoint (the segment's point on the
        /// opening's top): from over the header up to the element, opening edge or top plate met,
        /// moved across by the item's translation. The slot's beam keeps the joins met at both
        /// ends; the header pack's flange is packExtensionCut and the flange met on top
        /// symbolLengthCut, half of each coming off the cut length.
        /// </summary>
        protected Line GetTopTrimmerInsertLine(VerticalFrameSegment segment, SharedSegmentAndHeader openingHeader, string openingUid,
            XYZ endPoint, XYZ frameBottomToTopVector, int totalCounter, XYZ startPoint, CustomJoinItemAnalyzed item,
            out PointAndElement topIntersectCustom, out bool headerExists, out double symbolLengthCut, out double packExtensionCut)
        {
            headerExists = true;
            try
            {
                headerExists = openingHeader.Header.HeaderExists(_doc);
            }
            catch
            {
            }

            var point = endPoint;
            var data = new TopCrippleInsertLineProvider(_frame, _doc, openingHeader, OpeningUpdater.OverlayManagerSingelton,
                _intersectManager, openingUid, _fOpening, 0).GetTopCrippleInsertLineData(ref point);

            segment.BottomUID = openingHeader.Header.TopSegment.UID;
            segment.TopUID = data.TopUID ?? "";
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.ElementAtOrDefault(totalCounter);
            if (framingBeam != null)
            {
                framingBeam.JoinstoOnStart = data.JoinsOnStart;
                framingBeam.JoinstoOnEnd = data.TopIntersectCustom;
            }

            topIntersectCustom = data.TopIntersectCustom;
            packExtensionCut = data.BottomFlange;
            symbolLengthCut = data.TopFlange;
            return data.InsertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
        }
    }
}
