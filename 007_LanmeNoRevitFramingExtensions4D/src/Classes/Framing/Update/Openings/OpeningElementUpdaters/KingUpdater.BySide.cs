/*
 * Placing the king studs of one side of an opening from its king connection block. Written from its
 * callers (KingUpdater.CreateUpdateKingStuds and the joined openings' updater), the way the trimmers
 * of a side are placed (TrimmerUpdater.CreateUpdateTrimmerBySide): one beam slot a member of the
 * block, each member on the line KingLinesCalculator lays out for it.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters {
    public partial class KingUpdater {
        /// <summary>
        /// The segment's beam slots follow the block's beam count; slot n takes the n-th line. A locked beam
        /// is left; a line shorter (less half of each flange) than the minimal king distance deletes its beam;
        /// otherwise the beam is moved or made, turned for its side, given its parameters and registered
        /// as a king with the overlay manager. An exception ends the side silently.
        /// </summary>
        public void CreateUpdateKingStudsBySide(CustomConnectionBase customConnection, VerticalFrameSegment segment, XYZ pushVector,
            double offset, FrameSide side) {
            try {
                if (segment?.ProfileCurve == null || customConnection == null)
                    return;

                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, customConnection.Definition.GetTotalBeamCount(), _doc);
                // A single opening lends its header, sill and offsets; a joined one (not among the frame's
                // openings) only the frame's symbol sizes.
                var fOpening = _frame.FrameOpenings?.Find(x => x?.OpeningInfo?.OpeningUID == _openingUid);
                var data = new OpeningTrimmerCalculationData() {
                    Header = fOpening != null
                        ? new SharedSegmentAndHeader(fOpening, _doc, _frame)
                        : new SharedSegmentAndHeader { FamilySymbolAndDimensionProvider = _frame.GetIFamilySymbolAndDimensionDataProvider() },
                    Sill = fOpening != null ? new SharedSegmentAndSill(fOpening, _doc, _frame) : null,
                    Offsets = fOpening?.GetOffsetInfoWithRecalculations(),
                    Fv = _frame.CommonWallFrameInfo.FrameV,
                    CurrentLayerWidth = _frame.GetCurrentLayerWidth(),
                    OpeningUid = _openingUid,
                };
                var lines = new KingLinesCalculator(_doc, _frame, _intersectManager)
                    .CalculatePlacement(customConnection, segment, pushVector, offset, data);
                var beams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                var disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                for (int n = 0; n < lines.Count && n < beams.Count; n++) {
                    var item = lines[n].Item;
                    var line = lines[n].Line;
                    var beam = beams[n].GetBeam(_doc);
                    if (BeamCreator.IsBeamLocked(beam))
                        continue;
                    if (line == null || lines[n].GetStartPoint().DistanceTo(lines[n].GetEndPoint()) < _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.KingStud)) {
                        DocumentUtils.DeleteElement(beam);
                        continue;
                    }

                    if (beam != null) {
                        UtilsWallPlus.AssignLocationCurve(beam, line, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                    }
                    else {
                        beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol,
                            _frameHostLevel, line, disallowJoins, false, _openingUid);
                        beams[n] = new FramingBeam(beam, beams[n]);
                    }

                    if (beam == null)
                        continue;
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
                    bool reverseAxes = BeamRotator.RotateOpeningVertical(_frameManager, beam as FamilyInstance, beams[n], item.Item.JoinItemDefinition, side);
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                    BeamCreator.SetRoofSlope(beam, segment, _frame, item.Item?.JoinItemDefinition?.ExtendEnds, true, true,
                        reverseAxesIfSlope: reverseAxes);
                    OpeningUpdater.OverlayManagerSingelton.AddKing(beam as FamilyInstance, StudType.KingStud, _openingUid);
                    if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
                        VerticalFrameSegment.SetSideParameterToBeam(beam, side);
                }

                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, customConnection);
            }
            catch {
            }
        }
    }
}
