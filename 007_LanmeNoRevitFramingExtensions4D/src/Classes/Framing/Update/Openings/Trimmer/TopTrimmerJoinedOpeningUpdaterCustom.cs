/*
 * Places the short studs above one side of a joined opening for a custom connection block. A
 * caller passes in the side segment, the push direction and the offset. The beam slots are resized
 * to the block's beam count, and both segment ends are shifted back against the push direction.
 * Each item from the join analyzer then gets its own translated insert line. For each item, the
 * inherited per-slot Update creates, moves or deletes the beam in the slot with the matching
 * index.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public partial class TopTrimmerJoinedOpeningUpdaterCustom : TopTrimmerUpdaterCustom
    {
        /// <summary>
        /// The base opening is null here, so the inherited parameterless Update finds no studs
        /// manager and does nothing; callers use the overload below and pass the header explicitly.
        /// </summary>
        public TopTrimmerJoinedOpeningUpdaterCustom(WallFramingManager frameManager, IProfileIntersectionProvider intersectManager) : base(frameManager, null, intersectManager)
        {
        }

        public void Update(VerticalFrameSegment segment, CustomConnectionBase block, XYZ pushVector, double offset, string openingUid, SharedSegmentAndHeader openingHeader)
        {
            try
            {
                if (segment?.ProfileCurve == null)
                {
                    return;
                }

                var forDelete = segment as IProfileCurve;
                // Resizes the segment's beam slots to the block's total beam count so every
                // counter value used below indexes an existing slot.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(forDelete, block.Definition.GetTotalBeamCount(), _doc);

                var vec = pushVector.Negate() * offset;
                var start = segment.ProfileCurve.GetStartPoint().Add(vec);
                var end = segment.ProfileCurve.GetEndPoint().Add(vec);

                var point = start;

                if (point == null)
                {
                    return;
                }

                var topBottomVec = _frame.CommonWallFrameInfo.FrameV.BottomToTop;

                int counter = 0;
                var analyzer = new CustomJoinAnalyzer(block, _frameManager);
                // Each analyzed item carries a translation from the zero X axis; adding it to both
                // ends gives that item's own parallel stud line.
                var series = analyzer.AnalyzeT(point, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal, _frame.CommonWallFrameInfo.FrameV.Normal);
                foreach (var jit in series)
                {

                    var translatedStart = start.Add(jit.TranslationFromZeroXAxis);
                    var translatedEnd = end.Add(jit.TranslationFromZeroXAxis);

                    var insertLine = GetTopTrimmerInsertLine(segment, openingHeader, openingUid, translatedEnd, topBottomVec, counter,
                        translatedStart, jit, out var topIntersectCustom, out bool headerExists, out var symbolLengthCut, out var packExtensionCut);


                    var insertDirection = VectorUtils.GetVectorOfCurve(insertLine);
                    // Removes half of each cut from the insert length; for example, a 2.0 line
                    // with packExtensionCut 0.2 and symbolLengthCut 0.1 gives 2.0 - 0.1 - 0.05 =
                    // 1.85.
                    var elementCutLength = insertLine.GetLength() - packExtensionCut / 2 - symbolLengthCut / 2;
                    // A skipped item still reaches the per-slot Update, which then deletes any
                    // beam already in that slot rather than leaving a stale stud.
                    var skip = elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TopTrimmerStud);

                    Update(segment, counter, skip, insertDirection, topBottomVec,
                        headerExists, insertLine, jit, topIntersectCustom,
                        openingUid, elementCutLength, openingHeader);
                    // Advances in step with the series so item n always writes beam slot n.
                    counter++;
                }

                // Runs once, after all slots are settled, so the parameter reflects the final beam
                // set.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, block);

            }
            catch
            {
                // ignored
            }
        }
    }
}
