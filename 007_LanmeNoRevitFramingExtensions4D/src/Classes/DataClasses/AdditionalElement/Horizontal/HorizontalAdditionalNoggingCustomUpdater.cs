/*
 * Creates or updates the beams that make up one horizontal additional nogging along a centre
 * curve. The nogging block's custom join analysis yields one item per beam, and item n is matched
 * with entry n of the segment's FramingBeamsMngr.FramingBeams. Each unlocked beam is moved or
 * created, or deleted when it crosses an opening. It then gets rotation, end extension, marks and
 * start/end join data copied from the elements it joins to. The static helpers make sure a
 * segment's data exists before building, and re-run marking, slope and formula updates on existing
 * noggings without recalculating positions.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    public class HorizontalAdditionalNoggingCustomUpdater
    {

        readonly WallFramingManager _frameManager;
        readonly Document _doc;
        readonly NoggingSettings _settings;
        readonly Level _level;
        readonly List<OrientedXYZBox> _openingBoxes;
        /// <summary>
        /// Elements the nogging joins to at its end and at its start; either may be null, and
        /// parameters are copied from the start one first.
        /// </summary>
        readonly FamilyInstance _joinsToOnEnd;
        readonly FamilyInstance _joinsToOnStart;
        public HorizontalAdditionalNoggingCustomUpdater(WallFramingManager frameManager, Document doc, NoggingSettings settings, Level level, List<OrientedXYZBox> openingBoxes, FamilyInstance joinsToOnEnd, FamilyInstance joinsToOnStart)
        {
            _frameManager = frameManager;
            _doc = doc;
            _settings = settings;
            _level = level;
            _openingBoxes = openingBoxes;
            _joinsToOnEnd = joinsToOnEnd;
            _joinsToOnStart = joinsToOnStart;
        }

        /// <summary>
        /// The unadjusted curve is stored on the profile before the curve is moved onto the frame's
        /// datum plane, so the saved profile keeps the input curve.
        /// </summary>
        public void CreateUpdate(AdditionalElementCreateData currentSegment, AdditionalElementCreateData mainGroupSegment, Curve blockCenterCurve)
        {
            currentSegment.CreatedSegment.ProfileCurve.SetCurve(blockCenterCurve);
            var offset = XYZ.Zero;
            var slopeOffset = 0.0;
            try
            {
                // Translates the curve against the plane normal by the signed distance of its
                // start point. A start point 0.1 ft in front of the plane moves 0.1 ft back onto
                // it. If this fails, the curve is used unchanged.
                blockCenterCurve = blockCenterCurve.CreateTransformed(Transform.CreateTranslation(_frameManager.DatumPlane.FramePlane.Normal.Negate()
                                                                                                  *
                                                                                                  _frameManager.DatumPlane.FramePlane.GetDistanceToPlaneWithSign(
                                                                                                      blockCenterCurve.GetEndPoint(0))));
            }
            catch
            { }

            var analyzer = new CustomJoinAnalyzer(_settings.Block.Block, _frameManager.Frame.GetCurrentLayerWidth(), _doc);
            var zUp = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
            // The analysis runs with a zero offset and zero slope offset, with bottom-to-top as
            // the up direction and the frame normal passed for both normal arguments.
            var analyzedItems = analyzer.AnalyzeT(offset, zUp, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, slopeOffset);

            var index = 0;
            // The loop index ties each analyzed item to the beam slot with the same index in the
            // segment's beam list.
            foreach (var item in analyzedItems)
            {
                CreateUpdateHorizontalAdditionalNogging(item, index, blockCenterCurve, currentSegment, mainGroupSegment);
                index++;
            }
            // Applied once after all items, using the main group's block rather than this
            // updater's settings.
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(currentSegment.CreatedSegment, _doc, mainGroupSegment.NoggingSettings.Block.Block);
        }
        /// <summary>
        /// The item's two translations move the shared centre curve to this beam's own position
        /// within the block. The slot FramingBeams[index] must already exist; otherwise the read
        /// throws, and the catch skips this item.
        /// </summary>
        private void CreateUpdateHorizontalAdditionalNogging(CustomJoinItemAnalyzed item, int index, Curve centerCurve, AdditionalElementCreateData currentSegment, AdditionalElementCreateData mainGroupSegment)
        {
            try
            {
                var insertCurve = centerCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis));

                insertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

                var beam =
                            currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;
                var isBeamLocked = BeamCreator.IsBeamLocked(beam);
                // Locked beams are neither moved, deleted nor recreated, and
                // AfterCreateAdditionalElementCustom also leaves them untouched.
                if (!isBeamLocked)
                {
                    // A beam whose shifted curve crosses any opening box is deleted, and the
                    // method returns before any parameters are set.
                    if (_openingBoxes?.Any(x => x.IsIntersecting(insertCurve, false)) ?? false)
                    {
                        DocumentUtils.DeleteElement(beam);
                        return;
                    }
                    // Joins are disallowed only when the setting has a value and that value is
                    // true; an unset value means joins are allowed.
                    var dissallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue
                                         &&
                                         _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                    if (beam != null)
                    {
                        UtilsWallPlus.AssignLocationCurve(beam, insertCurve, item.Symbol.Symbol, currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                    }
                    else
                    {
                        // A newly created beam is written back into the same slot so the next
                        // update finds and moves it instead of creating a duplicate.
                        beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _doc, item.Symbol.Symbol, _level, insertCurve, dissallowJoins, false);
                        currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] =
                            new FramingBeam(beam);
                    }
                }

                AfterCreateAdditionalElementCustom(item, _frameManager.Frame, currentSegment, mainGroupSegment, index, beam, _joinsToOnEnd, _joinsToOnStart, isBeamLocked);
            }
            catch
            { }
        }

        /// <summary>
        /// The steps run in a fixed order: geometry and rotation come first, then end extension and
        /// floor/roof rotation fix. After that come the rotated flags and copied join parameters.
        /// Start/end data is set last, after the insert left/right values are nulled.
        /// </summary>
        private void AfterCreateAdditionalElementCustom(CustomJoinItemAnalyzed item, TotalFrame frame, AdditionalElementCreateData currentSegment, AdditionalElementCreateData mainGroupSegment, int number, FamilyInstance additionalElement, FamilyInstance joinsToOnEnd, FamilyInstance joinsToOnStart, bool isBeamLocked)
        {
            if (additionalElement != null && !isBeamLocked)
            {
                if (mainGroupSegment.SplitCrossedStuds)
                {
                    additionalElement.DisallowJoins();
                }
                additionalElement.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), moveToWallTopDist: false);
                Rotate(additionalElement, item, frame);
                NoggingParametersUpdater.SetExtendedEnds(additionalElement, item.Item.JoinItemDefinition.ExtendEnds);
                if (GLOBAL_STATE.IsFloorRoof())
                {                    
                    BeamCreator.FixFloorRoofSectionRotationParameter(mainGroupSegment, additionalElement, frame.GetCreateBeamData(), frame);
                }               
                SetRotatedParameter(additionalElement, item);
                // Parameters come from the start join when one exists, and from the end join only
                // when there is no start join.
                if (joinsToOnStart != null)
                {
                    StartEndDataSetter.CopyParameters(additionalElement, joinsToOnStart, true);
                }
                else if (joinsToOnEnd != null)
                {
                    StartEndDataSetter.CopyParameters(additionalElement, joinsToOnEnd, true);
                }
                BeamCreator.NullifyInsertLeftRightParameters(additionalElement);
                BeamCreator.SetStartData(additionalElement, joinsToOnStart, true, false, false, false, false, true);
                BeamCreator.SetEndData(additionalElement, joinsToOnEnd, true, false, false, false, false);
            }
        }

        #region static partial
        // Updates existing noggings -> without recalculating their position
        public static void ShortUpdate(WallFramingManager frameManager, string groupUid)
        {
            // Gathers all horizontal additional elements that share groupUid and the beams of all
            // of them, so the whole group is refreshed together.
            List<AdditionalElementCreateData> ele =
                frameManager.Frame.AdditionalElementsManager.GetAllHorizontal()
                    .FindAll(x => x.GroupUid == groupUid);
            var beams = ele.SelectMany(x => x.GetAllBeams(frameManager.FrameHost.Document)).ToList();
            ShortUpdate(frameManager, beams, ele);
            // Cut noggings 
            AdditionalHorizontalNoggingsCutter cutter =
                            new AdditionalHorizontalNoggingsCutter(frameManager.Frame, frameManager.FrameHost.Document);
            // Cutting runs after slope, marks and formulas have been updated for the group.
            cutter.Cut();


        }

        /// <summary>
        /// Refreshes slope, framing marks and auto formulas on existing beams. Positions are left
        /// as they are.
        /// </summary>
        static void ShortUpdate(WallFramingManager frameManager, List<FamilyInstance> beams, List<AdditionalElementCreateData> horNoggings)
        {
          
            //fix slope, wall can have different slope than the additional element
            SlopeAngleCalculator.SetSlopeWithGround(frameManager, beams);


            //-------- Set the framing mark in the nogging
            var marker = FrameMarker.GetFrameMarker(frameManager.Frame, frameManager.FrameHost);
            marker.SetAdditionalHorNoggingsFramingMark(horNoggings);

            // Formulas are evaluated with the frame's start-to-end direction as the reference
            // vector.
            BeamAutoParameterFiller.AutoCalculateFormulasIfNeeded(beams, frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), frameManager.Frame, frameManager.FrameHost.Document);
        }
        static void Rotate(FamilyInstance beam, CustomJoinItemAnalyzed item, TotalFrame frame)
        {
            BeamRotator.Rotate(beam, item, frame);
        }
        /// <summary>
        /// Sets the rotate-90 flag through the obsolete-settings migrator, then sets the rotate-180
        /// flag. For hosts other than wall frames without rotate-90, the rotate-180 flag is
        /// inverted: a floor item with Rotate90 false and Rotate180 false is set as rotated 180.
        /// </summary>
        static void SetRotatedParameter(FamilyInstance additionalElement, CustomJoinItemAnalyzed item)
        {
            BeamCreator.SetIsRotatedWhenByDefaultElementIsRotated90(additionalElement, ObsoleteNoggingSettingsMigrator.GetRotate90InObsoleteSystem(item.Item.JoinItemDefinition.Rotate90));
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame && !item.Item.JoinItemDefinition.Rotate90)
            {
                BeamCreator.SetIsRotated180(additionalElement, !item.Item.JoinItemDefinition.Rotate180);
            }
            else
            {
                BeamCreator.SetIsRotated180(additionalElement, item.Item.JoinItemDefinition.Rotate180);
            }


            //---Set external/internal parameter for horizontal noggings
            NoggingUpdaterUtils.SetExternalInternal(additionalElement, item);
        }

        /// <summary>
        /// Creates the segment's FrameSegment with an empty beam list only when none exists yet.
        /// When forceUpdate is set, an existing segment gets the new main curve instead.
        /// </summary>
        public static void InitAdditionalIfEmpty(AdditionalElementCreateData createData, Line additionalElementMainCurve, TotalFrame frame,
            bool addToAdditionalManagerIfNotContains = true, bool forceUpdate = false)
        {
            // forceUpdate: a segment already made takes the new main curve too.
            if (forceUpdate && createData.CreatedSegment != null)
            {
                createData.CreatedSegment.ProfileCurve.SetCurve(additionalElementMainCurve);
            }

            if (createData.CreatedSegment == null)
            {
                if (addToAdditionalManagerIfNotContains)
                {
                    // Registration happens only when the manager exists and does not already hold
                    // this exact object; with a null manager the comparison gives null, so nothing
                    // is added.
                    if (frame.AdditionalElementsManager?.GetAllHorizontal()
                            .Any(x => x == createData) == false)
                    {
                        frame.AdditionalElementsManager.Horizontal.Add(createData);
                    }
                }
                createData.CreatedSegment = new FrameSegment(additionalElementMainCurve);
                createData.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
            }
        }
        #endregion
    }
}
