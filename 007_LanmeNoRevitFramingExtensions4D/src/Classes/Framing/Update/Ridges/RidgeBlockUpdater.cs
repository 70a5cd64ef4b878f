/*
 * Places and updates the framing members for one stepped ridge, where a wall's top or bottom
 * profile steps. The public CreateUpdate records the ridge, its corner helper and its block,
 * builds the join definition to use, and sizes the ridge's beam list to that definition's beam
 * count. A join analyzer then yields one analyzed item per member, and each item is matched by
 * position to the beam slot of the same index. Each slot is either removed, moved onto a new
 * insert line, or newly created, and then gets its rotation, row, insert side, slope and side
 * parameters. The fields set in CreateUpdate are shared by all later calls, so they must be set
 * before any per-item step runs.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeBlockUpdater : RidgeUpdaterBase
    {
        /// <summary>
        /// Block for the ridge being updated; its settings drive the one-highest-ridge trimming and
        /// the steel rotation choice.
        /// </summary>
        private RidgeBlock _ridgeBlock;
        /// <summary>
        /// Ridge being updated, set at the start of each public CreateUpdate and read by every
        /// per-item step.
        /// </summary>
        protected Ridge _ridge;
        /// <summary>
        /// Gives the profile segment joined on each item's side and the vector toward the lower
        /// side.
        /// </summary>
        protected CornerRidgeHelper _cornerRidgeInfo;
        protected readonly DeleteRidgeReconnectPlates _deletedRidgeManager;

        /// <summary>
        /// Keeps the manager used to decide whether a member may be placed; everything else goes to
        /// the base updater.
        /// </summary>
        public RidgeBlockUpdater(WallFramingManager frameManager,
            System.Collections.Generic.List<OrientedXYZBox> openingBoxes, DeleteRidgeReconnectPlates deletedRidgeManager) : base(frameManager, openingBoxes)
        {
            _deletedRidgeManager = deletedRidgeManager;
        }

        /// <summary>
        /// Any exception ends the update silently, so members handled before the failure keep their
        /// new state.
        /// </summary>
        public void CreateUpdate(Ridge ridge, ProfileNode profileNode, RidgeBlock ridgeBlock, CornerRidgeHelper cornerRidgeInfo)
        {
            try
            {
                _ridge = ridge;
                SetRidgeType(ridge, profileNode);
                _cornerRidgeInfo = cornerRidgeInfo;
                _ridgeBlock = ridgeBlock;
                var con = _ridgeBlock.Block;
                // The clone keeps the shared configured block unchanged while this ridge's copy is
                // trimmed.
                if (GLOBAL_STATE.IsSteelTool() && _ridgeBlock.BlockSettings.AllowOnlyOneHighestRidge)
                {
                    if (!profileNode.IsHighestRidge)
                    {
                        con = Serializer.CloneObjectByXmlSerialization(con);
                        // Walks backwards so that RemoveAt does not shift items that have not yet
                        // been checked.
                        for (int i = con.Definition.Items.Count - 1; i >= 0; i--)
                        {
                            if (con.Definition.Items[i].JoinItemDefinition.Position.IsRidgeHigherSide())
                            {
                                con.Definition.Items.RemoveAt(i);
                            }
                        }

                        // Each lower-side item gets a copy on ExternalSide1 with the same
                        // alignment. Count is read again on every pass, so appended copies are
                        // visited as well.
                        for (int i = 0; i < con.Definition.Items.Count; i++)
                        {
                            if (con.Definition.Items[i].JoinItemDefinition.Position.IsRidgeLowerSide())
                            {
                                var clone = Serializer.CloneObjectByXmlSerialization(con.Definition.Items[i]);
                                clone.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                                clone.JoinItemDefinition.AllignType = con.Definition.Items[i].JoinItemDefinition.AllignType;
                                con.Definition.Items.Add(clone);
                            }
                        }
                    }
                }

                // Makes the ridge's beam list match the total beam count, so the item index used
                // below always addresses an existing slot.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(ridge.ProfileCurve, con.Definition.GetTotalBeamCount(), _doc);
                XYZ zero = XYZ.Zero;

                double angleToPerpendicularInLowerSide = 0;
                int index = 0;
                CustomJoinAnalyzer analyz = new CustomJoinAnalyzer(con, _currentLayerWidth, _doc);
                // Items are analyzed at the origin with no angle to the perpendicular. Each item's
                // real position is applied later as a translation of its insert line.
                var items = analyz.AnalyzeT(zero, cornerRidgeInfo.VectorToLowerSide, _fv.Normal, _fv.Normal, angleToPerpendicularInLowerSide);
                foreach (var item in items)
                {
                    CreateUpdate(item, ridge, index, zero, profileNode);
                    index++;
                }

                // Runs only after all items are handled, using the same definition, trimmed or
                // not.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(ridge, _doc, con);
            }
            catch { }
        }

        /// <summary>
        /// A top profile node marks the ridge as a stepped top ridge, and any other node marks it
        /// as a stepped bottom ridge. A null ridge or node leaves the type unchanged.
        /// </summary>
        private void SetRidgeType(Ridge ridge, ProfileNode profileNode)
        {
            if (ridge != null && profileNode != null)
            {
                if (profileNode is TopProfileNode)
                {
                    ridge.RidgeType = RidgeType.SteepedTopRidge;
                }
                else
                {
                    ridge.RidgeType = RidgeType.SteepedBottomRidge;
                }
            }
        }

        /// <summary>
        /// Handles the beam slot at the given index for one analyzed item.
        /// </summary>
        private void CreateUpdate(CustomJoinItemAnalyzed item, VerticalFrameSegment segment, int index, XYZ zero, ProfileNode profileNode)
        {
            try
            {
                int needEndPoint;
                Line insertLine = GetInsertLineOnVerticalRidgeProfile(item, profileNode, out needEndPoint);

                if (insertLine != null)
                {
                    // Shifts the line by the item's X-to-Y offset only when there is one. A null
                    // line is left null.
                    if (!item.TranslationFromXAxisToYAxis.IsZeroLength())
                    {
                        insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
                    }
                }

                // A ridge on an end of a profile cut by an opening gets no members.
                var removeStudBecauseIsOnCutProfileEnd = IsRidgeOnCutByOpeningProfileEnds(_cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), needEndPoint);

                // The delete-setting check runs only when the ridge is not on such an end. If that
                // check deletes the stud, nothing else happens for this item.
                if (!removeStudBecauseIsOnCutProfileEnd && !DeleteStudService.DeleteStudIfHasDeleteSetting(segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index], _doc, _ridge.ProfileCurve, true))
                {
                    // A refused placement removes every beam of the ridge, not just this slot.
                    if (IsAllowedToPlace(insertLine, item))
                    {
                        // An unset DissallowJoins counts as false.
                        bool dissallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue
                                              && _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                        var beam =
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc)
                                as FamilyInstance;
                        // Locked beams are neither moved nor re-parametered.
                        if (!BeamCreator.IsBeamLocked(beam))
                        {
                            if (beam != null)
                            {
                                beam.AssignLocationCurve(insertLine,
                                    item.Symbol.Symbol,
                                    segment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                            }
                            else
                            {
                                // A missing beam is created and stored back into the same slot, so
                                // later updates find it by index.
                                beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(),
                                    _frameManager.FrameHost.UniqueId, _doc, item.Symbol.Symbol,
                                    _frameLevel, insertLine,
                                    dissallowJoins, false, "");
                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] =
                                    new FramingBeam(beam, "");
                            }
                            UpdateParameters(beam, item, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index],
                                profileNode);
                        }
                    }
                    else
                    {
                        _ridge.RemoveAllBeams(_doc);
                    }

                }
                else if (removeStudBecauseIsOnCutProfileEnd)
                {
                    _ridge.RemoveAllBeams(_doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Any failure in the check counts as allowed, so placement then goes ahead.
        /// </summary>
        protected virtual bool IsAllowedToPlace(Line insertLine, CustomJoinItemAnalyzed item)
        {
            try
            {
                return _deletedRidgeManager.IsAllowedToPlace(insertLine, item, _cornerRidgeInfo, false);
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Builds the line for an item. The curve comes from the segment on the item's side, is
        /// moved by the item's offset from the zero X axis, and is shifted by an optional offset.
        /// It is then corrected when the ridge is pushed to a side.
        /// </summary>
        protected virtual Line GetInsertLineOnVerticalRidgeProfile(CustomJoinItemAnalyzed item, ProfileNode profileNode, out int neededEndPoint)
        {
            ProfileSegment segment = _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position);

            var insertLine = profileNode is BottomProfileNode
                       ? GetInsertCurve(_ridge, profileNode as BottomProfileNode, segment, _fv.LeftToRight,
                           out neededEndPoint)
                       : GetInsertCurve(_ridge, profileNode as TopProfileNode, segment, _fv.LeftToRight,
                           out neededEndPoint);
            insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis)) as Line;

            if (profileNode is BottomProfileNode)
            {
                double val = 0;
                var liftOffsetLengthen =
                    (neededEndPoint == 1 ? segment?.RightLengthen : segment?.LeftLengthen);
                // A missing lengthen or settings object, or an absent setting, gives false, so no
                // shift is applied. With a value of 0.1 the line moves 0.1 internal units along
                // LeftToRight.
                if (liftOffsetLengthen != null && (liftOffsetLengthen.Settings?.GetSerializedSetting(MiterToSteppedRidge.SteppedRidgeOffsetFromProfileEndPoint, out val)).GetValueOrDefault())
                {
                    insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(_fv.LeftToRight*val)) as Line;
                }

                return FixBottomRidgeCurveWhenPushedToSide(insertLine, GetBottomSegmentCurve(segment), _ridge);
            }
            else
            {
                double val = 0;
                var liftOffsetLengthen =
                    (neededEndPoint == 1 ? segment?.RightLengthen : segment?.LeftLengthen);
                if (liftOffsetLengthen != null && (liftOffsetLengthen.Settings?.GetSerializedSetting(MiterToSteppedRidge.SteppedRidgeOffsetFromProfileEndPoint, out val)).GetValueOrDefault())
                {
                    insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(_fv.LeftToRight * val)) as Line;
                }

                return FixTopRidgeCurveWhenPushedToSide(insertLine, GetTopSegmentCurve(segment), _ridge);
            }
        }

        /// <summary>
        /// The order matters: Rotate returns the Y-axis flag that the slope step needs.
        /// </summary>
        protected virtual void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, FramingBeam fb, ProfileNode profileNode)
        {
            if (beam != null)
            {
                beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), false);
                bool createdJoinDoneByWorkinRowYAxis = Rotate(beam, item, profileNode, fb);
                CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                BeamCreator.SetRotatedParametersSpecialCase180(beam, item);                
                FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);
                SetSlopeAndStartEndData(beam, item, profileNode, createdJoinDoneByWorkinRowYAxis);
                // Only higher-side members get a left or right side. All others are marked
                // Undefined.
                if (item.Item.JoinItemDefinition.Position.IsRidgeHigherSide())
                {
                    VerticalFrameSegment.SetSideParameterToBeam(beam, GetSide());
                }
                else
                {
                    VerticalFrameSegment.SetSideParameterToBeam(beam, FrameSide.Undefined);
                }
            }
        }

        /// <summary>
        /// A top node passes the connecting segment in the first segment argument and null in the
        /// second; a bottom node swaps them. Both override flags end up true either way.
        /// </summary>
        protected virtual void SetSlopeAndStartEndData(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileNode profileNode,  bool setTopBottomSlopeWithMinusSign)
        {
            var allowOverrideExtendEnds = true;
            var allowOverrideSlope = true;
            if (profileNode is TopProfileNode)
            {
                beam.SetRoofSlope(_ridge, _frame, ExtendEndsData.GetDefault(), allowOverrideExtendEnds,
                    true, _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), null, setTopBottomSlopeWithMinusSign, setFalseSlopes: true);
            }
            else
            {
                beam.SetRoofSlope(_ridge, _frame,  ExtendEndsData.GetDefault(), true,
                    allowOverrideSlope, null, _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), setTopBottomSlopeWithMinusSign, setFalseSlopes: true);
            }
        }

        /// <summary>
        /// Gives Left unless the lower side points along the frame's LeftToRight, which gives
        /// Right. For example, a lower side lying along LeftToRight yields Right.
        /// </summary>
        private FrameSide GetSide()
        {
            if (!VectorUtils.IsVectorsEqual(_cornerRidgeInfo.VectorToLowerSide,
                _frame.CommonWallFrameInfo.FrameV.LeftToRight))
            {
                return FrameSide.Left;
            }

            return FrameSide.Right;
        }

        /// <summary>
        /// Returns whether the join ended up worked by the Y axis of the row. Rotate90 returns
        /// false and skips Flip.
        /// </summary>
        private bool Rotate(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileNode profileNode, FramingBeam fb)
        {
            bool createdJoinDoneByWorkinRowYAxis = false;
            if (item.Item.JoinItemDefinition.Rotate90)
            {
                BeamRotator.RotateStud(_frameManager, beam, fb, item.Item.JoinItemDefinition);
            }
            else
            {
                if (GLOBAL_STATE.IsSteelTool())
                {
                    bool alreadyRotated = false;
                    if (_ridgeBlock.BlockSettings.RotateFacingOfStudToOutsideOfFrame)
                    {
                        // RotateRidge reports whether it already turned the beam to face outward.
                        alreadyRotated = RotateRidge(profileNode, beam);
                    }

                    createdJoinDoneByWorkinRowYAxis = item.Item.JoinItemDefinition.Rotate180;
                    if (!alreadyRotated)
                    {
                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _fv.LeftToRight,
                            item.Item.JoinItemDefinition.Rotate180, null);
                    }
                    else if(item.Item.JoinItemDefinition.Rotate180)
                    {
                        CommonTypeInfoBase.RotateBeam180FromCurrentPosition(beam);
                        createdJoinDoneByWorkinRowYAxis = !createdJoinDoneByWorkinRowYAxis;
                    }
                }
                else
                {
                    CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _fv.LeftToRight,
                        item.Item.JoinItemDefinition.Rotate180, null);
                    createdJoinDoneByWorkinRowYAxis = item.Item.JoinItemDefinition.Rotate180;
                }

                // Flip gets the last word on the flag for every non-Rotate90 item.
                createdJoinDoneByWorkinRowYAxis =
                    BeamRotator.Flip(beam, item?.Item?.JoinItemDefinition, createdJoinDoneByWorkinRowYAxis);
            }
            return createdJoinDoneByWorkinRowYAxis;
        }
    }
}
