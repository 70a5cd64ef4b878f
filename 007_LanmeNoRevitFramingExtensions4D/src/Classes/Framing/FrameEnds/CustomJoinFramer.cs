/*
 * Places the members of a frame end (left or right side of the frame) from its custom join: the
 * join is analyzed as a row starting at the frame end and going into the frame, each analyzed item
 * is the end's line moved by the item's offsets, and each item fills the end's beam slot of the same
 * index (moved, created, or removed where it would cross an opening), then gets its rotation and
 * row parameters. The build-in-place and link-to-wall parameters are set last.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public class CustomJoinFramer
    {
        private readonly WallFramingManager _frameManager;

        public CustomJoinFramer(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// A frame end without a custom join, or without a line, is left as it is.
        /// </summary>
        public void UpdateSideProfileBeams(FramingHost frameHost, Document doc, EndFrameSegment frameEnd, Level level, TotalFrame frame)
        {
            var connection = frameEnd.ConnectionConfig?.CustomConnection;
            var endLine = frameEnd.ProfileCurve?.GetLine();
            if (connection == null || endLine == null || !frameEnd.IsCustomJoin())
            {
                return;
            }

            var fv = frame.CommonWallFrameInfo.FrameV;
            // The row goes from the frame end into the frame: rightwards from the left end, leftwards from the right one.
            XYZ intoFrame = frameEnd.Side == FrameSide.Right ? fv.LeftToRight.Negate() : fv.LeftToRight;
            bool disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue
                                 && frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

            UtilsWallPlus.RemoveAddSegmentFramingBeams(frameEnd.ProfileCurve, connection.Definition.GetTotalBeamCount(), doc);
            var analyzer = new CustomJoinAnalyzer(connection, _frameManager);
            int index = 0;
            foreach (var item in analyzer.AnalyzeEnd(endLine.GetEndPoint(0), intoFrame, fv.Normal))
            {
                var insertLine = endLine.CreateTransformed(
                    Transform.CreateTranslation(item.TranslationFromZeroXAxis.Add(item.TranslationFromXAxisToYAxis))) as Line;
                Element beam = frameEnd.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(doc);
                bool isYRotated = item.Item.JoinItemDefinition.Rotate180;
                FrameEndsUpdater.CreateBeamOrSetCommonParameters(frameHost, doc, frameEnd, item.Symbol.Symbol, level, frame,
                    insertLine, ref beam, index, _frameManager.ProtectionBounds, isYRotated, disallowJoins);
                if (beam is FamilyInstance instance && !BeamCreator.IsBeamLocked(instance))
                {
                    instance.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), false);
                    CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), instance, intoFrame, isYRotated, null);
                    CustomJoinUpdaterUtils.SetRowParameter(instance, item);
                    BeamCreator.SetRotatedParametersSpecialCase180(instance, item);
                    FrameEndsUpdater.SetInsertLeftRight(instance, item.Item);
                }
                index++;
            }

            FrameEndsUpdater.SetBuildInPlaceAnLinkToWallParameters(frameEnd, doc);
        }
    }
}
