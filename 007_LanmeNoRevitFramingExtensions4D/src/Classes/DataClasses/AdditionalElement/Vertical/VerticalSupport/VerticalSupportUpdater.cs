/*
 * Creates, moves or removes the beams of a vertical support stud, then writes their parameters.
 * The stud's start and end segments are refreshed first, and its insert line is computed from
 * them. The segment's framing beam list is sized to the block's beam count. Joins are analyzed
 * around the zero origin, and each analyzed item is moved onto the real insert line. Each beam is
 * checked against the opening boxes: it is moved or created if it fits or crossing is allowed, and
 * removed otherwise. UpdateParameters then copies start and end data, slopes, rotation, side and
 * row onto each beam. The static ShortUpdate re-marks a group's beams and recalculates their
 * formulas.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.Linq;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    public class VerticalSupportUpdater
    {
        private readonly WallFramingManager _frameManager;
        private readonly Document _doc;
        /// <summary>
        /// The opening boxes are shared by every per-item placement check made by this instance.
        /// </summary>
        readonly List<OrientedXYZBox> _openingBoxes;
        readonly List<OrientedBoundingBoxFromElements> _openingBoxesFromElements;

        public VerticalSupportUpdater(WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            _frameManager = frameManager;
            _doc = _frameManager.FrameHost.Document;

            _openingBoxes = openingBoxes;
            _openingBoxesFromElements= openingBoxesFromElements;
            // Only the oriented boxes get a default, computed at real height from the frame. The
            // element-based boxes stay as given, including null.
            if (_openingBoxes==null)
            {
                _openingBoxes = FrameBoxes.GetOpeningBoxesRealHeight(frameManager);
            }
        }

        /// <summary>
        /// DistanceFromLock is overwritten with the current offset before the insert line is
        /// calculated. Both segments are refreshed first, so the calculator sees their current
        /// beams. The frame polygon passed is null. With no insert line, the method returns false
        /// without touching any beams.
        /// </summary>
        public bool CreateUpdateSupportStud(AdditionalVerticalAdditionalStudCreateData currentSegment,
            AdditionalVerticalAdditionalStudCreateData mainGroupSegment)
        {
            FramePolygon framePolygon= null;
            
            currentSegment.Settings.LockToElementSettings.DistanceFromLock = currentSegment.Settings.LockToElementSettings.Offset;

            currentSegment.StartSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager);
            currentSegment.EndSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager);

            var currentProfile = VerticalSupportStudInsertLineCalculator.GetVerticalSupportStudInsertLine(currentSegment,
                    _frameManager,
                    out VerticalFrameSegment vfs, framePolygon);

            return currentProfile != null && CreateUpdate(currentSegment, mainGroupSegment, currentProfile, vfs);
        }

        /// <summary>
        /// The framing beam list is adjusted to the main group block's total beam count before the
        /// loop, because the per-item step reads and writes FramingBeams by the loop index.
        /// </summary>
        private bool CreateUpdate(AdditionalVerticalAdditionalStudCreateData currentSegment,
            AdditionalVerticalAdditionalStudCreateData mainGroupSegment,
            Curve blockCenterCurve, VerticalFrameSegment vfs)
        {
            currentSegment.InitAndSetCurve(blockCenterCurve);

            UtilsWallPlus.RemoveAddSegmentFramingBeams(currentSegment.CreatedSegment.ProfileCurve,
                mainGroupSegment.Settings.Block.Definition.GetTotalBeamCount(), _doc);

            // Joins are analyzed at the zero origin with a zero angle. Each item carries
            // translations that later move the real center curve onto that item's position.
            var jointOrigin = XYZ.Zero;
            var joinOffsetAngle = 0.0;

            var customJoinAnalyzer = new CustomJoinAnalyzer(mainGroupSegment.Settings.Block, _frameManager.Frame.GetCurrentLayerWidth(), _doc);
            var frameProfile = _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;

            var analyzedJoins = customJoinAnalyzer.AnalyzeT(jointOrigin, frameProfile, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
                joinOffsetAngle);

            // The result is true if at least one item was placed or kept locked. It is false only
            // when every item was removed or failed.
            var isAtLeastOneUpdated = false;
            var index = 0;
            foreach (var item in analyzedJoins)
            {
                var beamIsUpdated = this.CreateUpdate(item, index, 
                    blockCenterCurve, currentSegment, mainGroupSegment,vfs);
                isAtLeastOneUpdated |= beamIsUpdated;
                index++;
            }

            // The build-in-place parameter is set after all items, whether or not any beam was
            // updated.
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(currentSegment.CreatedSegment, _doc, mainGroupSegment.Settings.Block);

            return isAtLeastOneUpdated;
        }

        /// <summary>
        /// The center curve is moved by the item's two translations. The cast gives null if the
        /// result is not a Line. A position-locked beam is left untouched but still counts as
        /// updated. An exception is swallowed, and the method returns the flag as it stood, so a
        /// failure after the placement check still reports true.
        /// </summary>
        private bool CreateUpdate(CustomJoinItemAnalyzed item, int index,
            Curve centerCurve, AdditionalVerticalAdditionalStudCreateData currentSegment,
            AdditionalVerticalAdditionalStudCreateData mainGroupSegment, VerticalFrameSegment vfs)
        {
            var isUpdated = false;
            try
            {
                var profileMovedFromZeroAxis = centerCurve
                    .CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis))
                    .CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;

                var blockBeam = currentSegment.CreatedSegment.ProfileCurve
                    .FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;

                bool beamIsPositionLocked = BeamCreator.IsBeamLocked(blockBeam);
                if (!beamIsPositionLocked)
                {
                    // The && binds before the ||. Placement goes ahead when the line misses every
                    // opening box and the element-based check can resolve any intersection, or
                    // when crossing openings is allowed. The element check takes the line by ref,
                    // so the line it returns is the one used below.
                    if (!OrientedXyzBoxUtils.IsLineIntersectingBoxes(profileMovedFromZeroAxis, _openingBoxes, true) &&
                        !OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frameManager.Frame.Get180(), 
                            ref profileMovedFromZeroAxis, _openingBoxesFromElements, item.Symbol.Symbol,  ElementIntersectsBoundingBoxResolveType.Delete, false, false) ||
                        AdditionalVerticalAdditionalStudCreateData.IsAllowedToCrossOpenings(currentSegment != null))
                    {
                        isUpdated = true;
                        // Joins are disallowed only when the setting has a value and that value is
                        // true. An unset value allows joins.
                        var voidWetherToJoin =
                            _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue &&
                            _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

                        // An existing beam at this index is moved onto the new line. When there is
                        // none, a new beam is created and stored back at the same index, so later
                        // updates find it.
                        if (blockBeam != null)
                        {
                            UtilsWallPlus.AssignLocationCurve(blockBeam, profileMovedFromZeroAxis, item.Symbol.Symbol, 
                                currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr, voidWetherToJoin);
                        }
                        else
                        {
                            blockBeam = BeamCreator.CreateBeam(
                                _frameManager.Frame.GetCreateBeamData(),
                                _frameManager.FrameHost.UniqueId, _doc, item.Symbol.Symbol, _frameManager.FrameHostLevel,
                                profileMovedFromZeroAxis, voidWetherToJoin);
                            currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]
                                = new FramingBeam(blockBeam);
                        }

                        UpdateParameters(item, beamIsPositionLocked,
                            blockBeam, profileMovedFromZeroAxis, currentSegment, mainGroupSegment, vfs,
                            currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]);
                    }
                    else
                    {
                        // If the item cannot be placed, every beam held at this index is removed
                        // from the document.
                        currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].RemoveAll(_doc);
                    }
                }
                else
                {
                    isUpdated = true;
                }
            }
            catch
            {
                // ignored
            }
            return isUpdated;
        }

        /// <summary>
        /// Beams are gathered from every support stud whose GroupUid matches, across all of its
        /// created segments. If the manager or the stud list is missing, the null-conditional chain
        /// passes null on.
        /// </summary>
        public static void ShortUpdate(WallFramingManager frameManager, string groupUid)
        {
            var beams = frameManager.Frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x=>x.GroupUid==groupUid)?.SelectMany(x=>x.CreatedSegment.GetAllBeams(frameManager.FrameHost.Document))?.ToList();
            ShortUpdate(frameManager,beams);
        }

        static void ShortUpdate(WallFramingManager frameManager, List<FamilyInstance> beams)
        {
            // Beams get the vertical additional support stud mark first. Formulas are then
            // calculated along the frame's start-to-end direction.
            var fm = FrameMarker.GetFrameMarker(frameManager.Frame, frameManager.FrameHost);
            fm.SetFramingMark(beams, StudType.VerAdditionalElementSupportStud);

            BeamAutoParameterFiller.AutoCalculateFormulasIfNeeded(beams,
                frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), frameManager.Frame, frameManager.FrameHost.Document);
        }

        /// <summary>
        /// For curtain-wall support studs, Start T and End T record whether each insert line end
        /// lies strictly inside its segment line rather than on an end. Start data, copied
        /// parameters and bottom slope come from the start segment beam, and end data and top slope
        /// from the end segment beam. Each of these steps is skipped when its beam is missing.
        /// Rotation comes before the roof slope, and the slope call itself is told not to rotate.
        /// </summary>
        public void UpdateParameters(CustomJoinItemAnalyzed item, bool isBeamPositionLocked,
            FamilyInstance additionalBeam, Curve insertLine, AdditionalVerticalAdditionalStudCreateData currentSupportStud,
            AdditionalVerticalAdditionalStudCreateData mainSupportStudOfGroup, VerticalFrameSegment vfs, FramingBeam fb)
        {
            if (currentSupportStud.AdditionalElementTag == "SupportStudFromCurtainWall")
            {
                try
                {
                    var sp0start = currentSupportStud.StartSegment.SegmentLine.IsPointOnMiddleOfCurveNotOnEnds(CurveUtils.GetEndPoint(insertLine, 0));
                    var sp0End = currentSupportStud.EndSegment.SegmentLine.IsPointOnMiddleOfCurveNotOnEnds(CurveUtils.GetEndPoint(insertLine, 1));

                    ParameterUtilsAc.SetParameterValue(additionalBeam, "Start T", sp0start);
                    ParameterUtilsAc.SetParameterValue(additionalBeam, "End T", sp0End);

                }
                catch
                {
                    // ignored
                }
            }


            if (currentSupportStud.StartSegment?.SegmentBeam != null)
            {
                BeamCreator.SetStartData(additionalBeam, currentSupportStud.StartSegment.SegmentBeam, true, false, false, false, false, true);
                StartEndDataSetter.CopyParameters(additionalBeam, currentSupportStud.StartSegment.SegmentBeam, true);
                BeamCreator.SetBottomSlopeFromElementOnBottom(additionalBeam, currentSupportStud.StartSegment.SegmentBeam, _frameManager.Frame, _frameManager.Frame.CommonWallFrameInfo.FrameV);
            }

            if (currentSupportStud.EndSegment?.SegmentBeam != null)
            {
                BeamCreator.SetEndData(additionalBeam, currentSupportStud.EndSegment.SegmentBeam, true, false, false, false, false);
                BeamCreator.SetTopSlopeFromElementOnTop(
                    additionalBeam, currentSupportStud.EndSegment?.SegmentBeam, _frameManager.Frame, _frameManager.Frame.CommonWallFrameInfo.FrameV);
            }

            BeamRotator.RotateStud(_frameManager, additionalBeam, fb, item.Item.JoinItemDefinition);

            var isAdditionalElement = currentSupportStud != null;
            // The && binds before the ||, so the final slope update runs for a non-wood wall, for
            // an additional element, or when formulas for wood elements are enabled and a wood
            // tool is active.
            var isApplyRoofSlopeForWood = !GLOBAL_STATE.IsWoodWall() || isAdditionalElement ||
                                          _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements && GLOBAL_STATE.IsWoodTool();

            BeamCreator.SetRoofSlope(additionalBeam, vfs, _frameManager.Frame, item.Item.JoinItemDefinition.ExtendEnds, true, true, 
                rotate: false, finalUpdate: isApplyRoofSlopeForWood);

            BeamCreator.SetRotatedParameters(item, additionalBeam);

            // Start-segment parameters are copied a second time, after the slope and rotation
            // steps, this time through the two-argument overload.
            StartEndDataSetter.CopyParameters(additionalBeam, currentSupportStud?.StartSegment?.SegmentBeam);

            // Side and row come from the group's main stud, so studs in a group share its side and
            // rotation. Only the row number differs, taken from the current stud's NumberInGroup.
            BraceAddPossitonUtils.SetSide(additionalBeam, mainSupportStudOfGroup);
            BraceAddPossitonUtils.SetRowNumber(additionalBeam, mainSupportStudOfGroup.Rotate90, currentSupportStud.NumberInGroup,
                mainSupportStudOfGroup.AddToSide, mainSupportStudOfGroup.Number);

            NoggingParametersUpdater.SetExtendedEnds(additionalBeam, item.Item.JoinItemDefinition.ExtendEnds);

            // The insert left/right parameters are cleared last, so values written by earlier
            // steps do not remain on support studs.
            BeamCreator.NullifyInsertLeftRightParameters(additionalBeam);
        }    
    }
}
