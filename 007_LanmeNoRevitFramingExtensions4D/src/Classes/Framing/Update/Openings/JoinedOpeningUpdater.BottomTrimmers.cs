/*
 * Creates or updates the bottom trimmer managers under each shared sill of a joined opening. Each
 * sill gets two passes, with one trimmer per side in each pass. For each trimmer the code builds a
 * short vertical line at a sill end and wraps it in a BottomTrimmerStudManagerWithCustomBlock,
 * reusing the opening's stored managers by position. A BottomTrimmerJoinedOpeningUpdaterCustom
 * then places the beams, or the framing is deleted when the sill bottom check fails. The second
 * pass works on the sill line adjusted by the widths of the first-pass trimmers. Both entry points
 * must first call InitBottomTrimmersRemoveIfHasMoreThanNeeded, which makes sure the list exists
 * and has no surplus managers.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Document = Autodesk.Revit.DB.Document;
using CurveElement = Autodesk.Revit.DB.CurveElement;
using ElementId = Autodesk.Revit.DB.ElementId;
using View = Autodesk.Revit.DB.View;
using FamilyInstance = Autodesk.Revit.DB.FamilyInstance;
using FrameSide = LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        private readonly Level _frameHostLevel;
        /// <summary>
        /// Passed, together with _intersectManager, to every
        /// BottomTrimmerJoinedOpeningUpdaterCustom built here.
        /// </summary>
        private readonly WallFramingManager _wallFramingManager;
        private readonly double _coreLayerWidth;
        /// <summary>
        /// Used by IsJoinedSillBottomValid, which decides whether a side's trimmer is placed or
        /// deleted, and by each trimmer updater.
        /// </summary>
        private readonly ProfileIntersectionProvider _intersectManager;
        private JoinedOpeningCalculationModel _calculationModel;
        private readonly List<VerticalFrameSegment> _verticalSegmenstForCripples;
        private readonly FamilySymbol _verticalStudFS;
        /// <summary>
        /// Opening handed to GetOriginalLine when the sill lines are resolved; both entry points
        /// pass this field there, not their jOpening argument.
        /// </summary>
        private JoinedFrameOpening _jOpening;

        /// <summary>
        /// Returns true only when the user cancels through the progress display; normal completion
        /// and any exception swallowed by the outer catch both return false, and an exception stops
        /// all remaining sills. Per pass, each side's trimmer type comes from the neighbouring
        /// in-between's config, or from the opening settings when that in-between is the outermost
        /// one.
        /// </summary>
        public bool CreateUpdateBottomTrimmers(JoinedFrameOpening jOpening)
        {
            #region Create Bottom Trimmers ab

            try
            {
                #region Init Bottom Trimmers, remove if has more than needed

                InitBottomTrimmersRemoveIfHasMoreThanNeeded(jOpening);

                #endregion

                #region For Each Shared Sill, that was joined with InBetween

                // Runs across all sills, so the k-th trimmer created reuses slot k of
                // jOpening.BottomTrimmerManagers; with two passes and two sides a sill takes up to
                // four slots.
                var bottomTrimmerIndex = 0;
                foreach (var sharedSillSegment in jOpening.SillPool.SharedSegments)
                {
                    var sharedSill = sharedSillSegment;

                    // Reassigned on the second pass only, so within one pass the left and right
                    // trimmers use the same line.
                    var originalSillLine =
                        sharedSillSegment.SharedSegment.GetOriginalLine(_frameVectors, _jOpening);

                    // The in-between whose right item is the first opening sharing this sill sits
                    // at the sill's left end, and the one whose left item is the last opening sits
                    // at its right end. If Find returns null, the member access below throws and
                    // the outer catch ends the update.
                    var lInBetween = _inBetweens.Find(x =>
                        x.InBetween.Right.Item == sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.First());
                    var rInBetween = _inBetweens.Find(x =>
                        x.InBetween.Left.Item == sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.Last());

                    // Kept across both passes; the outermost branch sets them false on pass 1,
                    // which skips that side, while the other branches reset them to true after
                    // nulling the beam count.
                    bool createLeft = true;
                    bool createRight = true;

                    // left 1 right 2
                    for (int i = 0; i < 2; i++)
                    {
                        // Checked once per pass; trimmers already built stay in place when the
                        // user cancels.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return true;

                        #region Adjust Segment Lentgh if 2nd 

                        // On the second pass the line is adjusted by the negated widths of the
                        // first left-side and first right-side manager attached to this sill,
                        // moving where the second pair is placed. If either side has no such
                        // manager, First throws and the line stays unchanged.
                        if (i == 1)
                        {
                            try
                            {
                                double leftOrdinateOfView =
                                    jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                                        .First(x => x.LeftStuds.Side == FrameSide.Left).GetWidth(Frame, _doc);
                                double rightOrdinateOfView =
                                    jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                                        .First(x => x.LeftStuds.Side == FrameSide.Right).GetWidth(Frame, _doc);
                                originalSillLine =
                                    originalSillLine.LengthenLine(-leftOrdinateOfView, -rightOrdinateOfView);
                            }
                            catch
                            {
                                // ignored
                            }
                        }

                        #endregion

                        CustomConnectionBase _bottomTrimerCustomLeft = null;
                        // Outermost left in-between: the type comes from the left opening's
                        // settings and only pass 0 creates a left trimmer.
                        if (lInBetween.IsMostLeftInBetweenInJoinedOpening)
                        {
                            // if left 2
                            createLeft = i == 0;
                            _bottomTrimerCustomLeft = jOpening
                                .FindFrameOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.First())
                                .OpeningSettings.CustomBottomTrimmerType.Left;
                        }
                        else
                        {
                            // With a door on either side and the single-manager option set, one
                            // PickDoorOrWindow type is used; PickDoorOrWindow gets false when the
                            // left side is the door. On pass 1 a manager is still made, but its
                            // type's beam count is nulled below.
                            if (AnySideOfInBetweenIsDoor(lInBetween.InBetween, jOpening) &&  lInBetween.Config.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow)
                            {
                                // if door
                                createLeft = i == 0;

                                if (LeftSideOfInBetweenIsDoor(lInBetween.InBetween, jOpening))
                                    _bottomTrimerCustomLeft = lInBetween.Config.BottomTrimmer.PickDoorOrWindow(false);
                                else
                                    _bottomTrimerCustomLeft = lInBetween.Config.BottomTrimmer.PickDoorOrWindow(true);
                            }
                            else
                            {
                                // Otherwise Pick chooses by door or window side and by pass
                                // number, so the second pass asks for pickCount 1.
                                if (LeftSideOfInBetweenIsDoor(lInBetween.InBetween, jOpening))
                                    _bottomTrimerCustomLeft = lInBetween.Config.BottomTrimmer.Pick(pickedSideIsDoors: true, pickCount: i);
                                else
                                    _bottomTrimerCustomLeft =
                                        lInBetween.Config.BottomTrimmer.Pick(pickedSideIsDoors: false, pickCount: i);
                            }

                            // Reached only from the door branch on pass 1: the slot is still
                            // filled, but with NullifyBeamCount applied to the picked type.
                            if (!createLeft)
                            {
                                _bottomTrimerCustomLeft.NullifyBeamCount();
                                createLeft = true;
                            }
                        }

                        // Checked against the direction opposite BottomToTop; when false, the
                        // side's manager stays in the list but its framing is deleted.
                        bool isSillBottomValid = IsJoinedSillBottomValid(sharedSillSegment,
                            _intersectManager, _frameVectors.BottomToTop.Negate());

                        // left
                        if (createLeft)
                        {
                            BottomTrimmerStudManagerWithCustomBlock manager;
                            // Rewrites the stored manager at the running index in place and
                            // ignores the returned new manager; otherwise a new one is appended,
                            // keeping list order equal to creation order.
                            if (jOpening.BottomTrimmerManagers.Count > bottomTrimmerIndex)
                            {
                                manager = jOpening.BottomTrimmerManagers[bottomTrimmerIndex];
                                CreateBottomTrimmerManager(originalSillLine, true, _bottomTrimerCustomLeft, manager);
                            }
                            else
                            {
                                manager = CreateBottomTrimmerManager(originalSillLine, true, _bottomTrimerCustomLeft);
                                jOpening.BottomTrimmerManagers.Add(manager);
                            }

                            bottomTrimmerIndex++;

                            // Tag that the second pass uses to find this sill's managers when
                            // measuring widths.
                            manager.AttachedToUid = sharedSillSegment.Uid;

                            if (isSillBottomValid)
                            {
                                // Create
                                var leftSideBottomTrimmerUpdater = new BottomTrimmerJoinedOpeningUpdaterCustom(
                                    _wallFramingManager, _intersectManager, jOpening.OpeningUid, sharedSill);

                                // Left trimmers are built along LeftToRight; right trimmers below
                                // use its negation.
                                leftSideBottomTrimmerUpdater.CreateUpdateBottomTrimmerBySide(manager,
                                    manager.GetLeftSegment(), _frameVectors.LeftToRight);
                            }
                            else
                            {
                                FrameDeleter.Delete(manager, _doc);
                            }
                        }


                        CustomConnectionBase _bottomTrimerCustomRight = null;

                        // Mirrors the left side using the right in-between, the last opening's
                        // Right type and RightSideOfInBetweenIsDoor.
                        if (rInBetween.IsMostRightInBetweenInJoinedOpening)
                        {
                            // if left 2
                            createRight = i == 0;
                            _bottomTrimerCustomRight = jOpening
                                .FindFrameOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.Last())
                                .OpeningSettings.CustomBottomTrimmerType.Right;
                        }
                        else
                        {
                            if (AnySideOfInBetweenIsDoor(rInBetween.InBetween, jOpening) && rInBetween.Config.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow)
                            {
                                // if door
                                createRight = i == 0;

                                // As on the left, PickDoorOrWindow gets false when the right side
                                // is the door.
                                if (RightSideOfInBetweenIsDoor(rInBetween.InBetween, jOpening))
                                    _bottomTrimerCustomRight = rInBetween.Config.BottomTrimmer.PickDoorOrWindow(false);
                                else
                                    _bottomTrimerCustomRight = rInBetween.Config.BottomTrimmer.PickDoorOrWindow(true);
                            }
                            else
                            {
                                if (RightSideOfInBetweenIsDoor(rInBetween.InBetween, jOpening))
                                    _bottomTrimerCustomRight =
                                        rInBetween.Config.BottomTrimmer.Pick(pickedSideIsDoors: true, pickCount: i);
                                else
                                    _bottomTrimerCustomRight =
                                        rInBetween.Config.BottomTrimmer.Pick(pickedSideIsDoors: false, pickCount: i);
                            }

                            if (!createRight)
                            {
                                _bottomTrimerCustomRight.NullifyBeamCount();
                                createRight = true;
                            }
                        }

                        // right
                        if (createRight)
                        {
                            BottomTrimmerStudManagerWithCustomBlock manager;
                            // Same slot reuse as on the left; when both sides are created, the
                            // right trimmer takes the slot after the left one of the same pass.
                            if (jOpening.BottomTrimmerManagers.Count > bottomTrimmerIndex)
                            {
                                manager = jOpening.BottomTrimmerManagers[bottomTrimmerIndex];
                                CreateBottomTrimmerManager(originalSillLine, false, _bottomTrimerCustomRight, manager);
                            }
                            else
                            {
                                manager = CreateBottomTrimmerManager(originalSillLine, false, _bottomTrimerCustomRight);
                                jOpening.BottomTrimmerManagers.Add(manager);
                            }

                            bottomTrimmerIndex++;

                            manager.AttachedToUid = sharedSillSegment.Uid;

                            if (isSillBottomValid)
                            {
                                // Create
                                var rightSideBottomTrimmerUpdater = new BottomTrimmerJoinedOpeningUpdaterCustom(
                                    _wallFramingManager, _intersectManager, jOpening.OpeningUid, sharedSill);

                                // Right managers also keep their single segment as the left
                                // segment, because CreateBottomTrimmerManager stores it in
                                // LeftStuds for both sides.
                                rightSideBottomTrimmerUpdater.CreateUpdateBottomTrimmerBySide(manager,
                                    manager.GetLeftSegment(),
                                    _frameVectors.LeftToRight.Negate());
                            }
                            else
                            {
                                FrameDeleter.Delete(manager, _doc);
                            }
                        }
                    }
                }

                #endregion
            }
            catch
            {
                // ignored
            }

            // Reached after all sills and also after any swallowed exception.
            return false;

            #endregion

        }

        /// <summary>
        /// Variant in which every sill gets four managers, two per pass. Types come only from the
        /// settings of the openings at the sill's ends, and the in-betweens' config is not read.
        /// Returns true only on user cancellation; exceptions are swallowed and give false.
        /// </summary>
        public bool CreateUpdateBottomTrimmersSpecialCaseAsTopTrimmers(JoinedFrameOpening jOpening)
        {
            #region Create Bottom Trimmers ab

            try
            {
                #region Init Bottom Trimmers, remove if has more than needed

                InitBottomTrimmersRemoveIfHasMoreThanNeeded(jOpening);

                #endregion

                #region For Each Shared Sill, that was joined with InBetween

                var bottomTrimmerIndex = 0;
                foreach (var sharedSillSegment in jOpening.SillPool.SharedSegments)
                {
                    var sharedSill = sharedSillSegment;

                    var originalSillLine =
                        sharedSillSegment.SharedSegment.GetOriginalLine(_frameVectors, _jOpening);

                    // Computed once per sill, since none of its inputs change between passes.
                    bool isSillBottomValid =
                        IsJoinedSillBottomValid(sharedSillSegment, _intersectManager, _frameVectors.BottomToTop.Negate());

                    var openingLeft = jOpening.FindFrameOpening(
                        sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.First());

                    var openingRight = jOpening.FindFrameOpening(
                        sharedSillSegment.SharedSegment.SharedSegment.SharedBetween.Last());

                    // Left type from the first opening sharing the sill, right type from the last.
                    CustomConnectionBase _bottomTrimerCustomLeft = openingLeft.OpeningSettings.CustomBottomTrimmerType.Left;
                    CustomConnectionBase _bottomTrimerCustomRight =
                        openingRight.OpeningSettings.CustomBottomTrimmerType.Right;

                    // left 1 right 2
                    for (int i = 0; i < 2; i++)
                    {
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return true;
                        #region Adjust Segment Lentgh if 2nd 
                        if (i == 1)
                        {
                            // Unlike the other entry point, this sums the widths of all attached
                            // managers on each side, and a side with none gives zero instead of
                            // throwing. Example: two left managers of width 0.125 give 0.25.
                            double leftOrdinateOfView =
                                jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                                    .Where(x => x.LeftStuds.Side == FrameSide.Left).Sum(x => x.GetWidth(Frame, _doc));
                            double rightOrdinateOfView =
                                jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                                    .Where(x => x.LeftStuds.Side == FrameSide.Right).Sum(x => x.GetWidth(Frame, _doc));
                            originalSillLine =
                                originalSillLine.LengthenLine(-leftOrdinateOfView, -rightOrdinateOfView);
                        }
                        #endregion

                        // On the second pass both types are cloned before NullifyBeamCount, so the
                        // opening settings' own objects keep their beam counts; the clones replace
                        // the locals for the rest of this sill.
                        if (i > 0)
                        {
                            _bottomTrimerCustomLeft = _bottomTrimerCustomLeft.CloneXML();
                            _bottomTrimerCustomLeft.NullifyBeamCount();
                        }

                        if (i > 0)
                        {
                            _bottomTrimerCustomRight = _bottomTrimerCustomRight.CloneXML();
                            _bottomTrimerCustomRight.NullifyBeamCount();
                        }

                        // One updater per pass serves both sides and the shorter-trimmer check.
                        var bottomTrimmerUpdater = new BottomTrimmerJoinedOpeningUpdaterCustom(
                            _wallFramingManager, _intersectManager, jOpening.OpeningUid, sharedSill);

                        // 0.066 is passed as moveDelta; the call may replace either type with a
                        // clone whose beam count is nulled.
                        if (DoNotPlaceShorterBottomTrimmersInTwoSegmentJoin)
                        {
                            DoNotCreateShorterBottomTrimmer(bottomTrimmerUpdater, jOpening, sharedSillSegment, originalSillLine,
                                0.066, sharedSill, ref _bottomTrimerCustomLeft, ref _bottomTrimerCustomRight);
                        }

                        // left
                        BottomTrimmerStudManagerWithCustomBlock managerLeft;
                        // Same positional reuse as in CreateUpdateBottomTrimmers; here the left
                        // trimmer always takes the even slot of its pair.
                        if (jOpening.BottomTrimmerManagers.Count > bottomTrimmerIndex)
                        {
                            managerLeft = jOpening.BottomTrimmerManagers[bottomTrimmerIndex];
                            CreateBottomTrimmerManager(originalSillLine, true, _bottomTrimerCustomLeft, managerLeft);
                        }
                        else
                        {
                            managerLeft = CreateBottomTrimmerManager(originalSillLine, true, _bottomTrimerCustomLeft);
                            jOpening.BottomTrimmerManagers.Add(managerLeft);
                        }
                        bottomTrimmerIndex++;

                        managerLeft.AttachedToUid = sharedSillSegment.Uid;

                        if (isSillBottomValid)
                        {
                            // Left trimmer built along LeftToRight, right trimmer below along its
                            // negation.
                            bottomTrimmerUpdater.CreateUpdateBottomTrimmerBySide(managerLeft,
                                managerLeft.GetLeftSegment(),
                                _frameVectors.LeftToRight);
                        }
                        else
                        {
                            FrameDeleter.Delete(managerLeft, _doc);
                        }

                        // right
                        BottomTrimmerStudManagerWithCustomBlock managerRight;

                        // The right trimmer always takes the slot right after the left one of the
                        // same pass.
                        if (jOpening.BottomTrimmerManagers.Count > bottomTrimmerIndex)
                        {
                            managerRight = jOpening.BottomTrimmerManagers[bottomTrimmerIndex];
                            CreateBottomTrimmerManager(originalSillLine, false, _bottomTrimerCustomRight, managerRight);
                        }
                        else
                        {
                            managerRight = CreateBottomTrimmerManager(originalSillLine, false,
                                _bottomTrimerCustomRight);
                            jOpening.BottomTrimmerManagers.Add(managerRight);
                        }

                        bottomTrimmerIndex++;

                        managerRight.AttachedToUid = sharedSillSegment.Uid;

                        if (isSillBottomValid)
                        {
                            bottomTrimmerUpdater.CreateUpdateBottomTrimmerBySide(managerRight,
                                managerRight.GetLeftSegment(), _frameVectors.LeftToRight.Negate());
                        }
                        else
                        {
                            FrameDeleter.Delete(managerRight, _doc);
                        }
                    }
                }

                #endregion
            }
            catch
            {
                // ignored
            }

            // Reached after all sills and also after any swallowed exception.
            return false;

            #endregion
        }

        /// <summary>
        /// Compares the probe curve at this sill's left end with the one at the previous sill's
        /// right end, and this sill's right end with the next sill's left end. Where the
        /// neighbour's curve endpoint 1 lies further along BottomToTop, that side's type is
        /// replaced through the ref parameter by a clone with its beam count nulled. Each probe
        /// line is shifted by moveDelta toward the inside of its own sill. Exceptions are
        /// swallowed, so a left-side change made before a failure is kept.
        /// </summary>
        private void DoNotCreateShorterBottomTrimmer(BottomTrimmerJoinedOpeningUpdaterCustom updater, JoinedFrameOpening jOpening, SharedSegmentAndSill sharedSillSegment, Line originalSillLine,
            double moveDelta, SharedSegmentAndSill openingSill, ref CustomConnectionBase left, ref CustomConnectionBase right)
        {
            try
            {
                // Matches by reference; a sill not found in the pool leaves both types untouched.
                var curSillIndex =
                    jOpening.SillPool.SharedSegments.FindIndex(x => x == sharedSillSegment);

                if (curSillIndex != -1)
                {
                    #region Set Left

                    // The first sill has no previous neighbour, so its left type is never changed
                    // here.
                    if (curSillIndex > 0)
                    {
                        var curSillBottomTrimmerCurve = updater.GetBottomTrimmerInsertCurveBase(
                            GetTempBottomTrimerLine(originalSillLine, true).MoveLine(_frameVectors.LeftToRight * moveDelta),
                            openingSill, jOpening.OpeningUid);

                        var prevSillBottomTrimmerCurve = updater.GetBottomTrimmerInsertCurveBase(
                            GetTempBottomTrimerLine(jOpening.SillPool.SharedSegments[curSillIndex - 1].SharedSegment
                                    .GetOriginalLine(_frameVectors, _jOpening), false)
                                .MoveLine(_frameVectors.LeftToRight.Negate() * moveDelta),
                            openingSill, jOpening.OpeningUid);

                        // If either curve is null, the left type stays as it is.
                        if (curSillBottomTrimmerCurve != null && prevSillBottomTrimmerCurve != null &&
                            new XYZ_ByDirectionComparer(_frameVectors.BottomToTop).IsGreater(
                                prevSillBottomTrimmerCurve.GetEndPoint(1), curSillBottomTrimmerCurve.GetEndPoint(1)))
                        {
                            left = left.CloneXML();
                            left.NullifyBeamCount();
                        }
                    }

                    #endregion

                    #region Set Right

                    // The last sill has no next neighbour, so its right type is never changed
                    // here.
                    if (curSillIndex < jOpening.SillPool.SharedSegments.Count - 1)
                    {
                        var curSillBottomTrimmerCurve = updater.GetBottomTrimmerInsertCurveBase(
                            GetTempBottomTrimerLine(originalSillLine, false).MoveLine(_frameVectors.LeftToRight.Negate() * moveDelta),
                            openingSill, jOpening.OpeningUid);

                        var nextSillBottomTrimmerCurve = updater.GetBottomTrimmerInsertCurveBase(
                            GetTempBottomTrimerLine(jOpening.SillPool.SharedSegments[curSillIndex + 1].SharedSegment
                                    .GetOriginalLine(_frameVectors, _jOpening), true)
                                .MoveLine(_frameVectors.LeftToRight * moveDelta),
                            openingSill, jOpening.OpeningUid);

                        if (nextSillBottomTrimmerCurve != null && curSillBottomTrimmerCurve != null &&
                            new XYZ_ByDirectionComparer(_frameVectors.BottomToTop).IsGreater(
                                nextSillBottomTrimmerCurve.GetEndPoint(1), curSillBottomTrimmerCurve.GetEndPoint(1)))
                        {
                            right = right.CloneXML();
                            right.NullifyBeamCount();
                        }
                    }

                    #endregion
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Creates the list if it is null; otherwise trims it to SharedSegments.Count * 4 - 2
        /// entries, deleting each surplus manager's beams before removing it. Example: 3 sills
        /// allow 10 managers, so with 13 stored, indices 10 to 12 lose their beams and are removed.
        /// </summary>
        private void InitBottomTrimmersRemoveIfHasMoreThanNeeded(JoinedFrameOpening jOpening)
        {
            if (jOpening.BottomTrimmerManagers == null)
            {
                jOpening.BottomTrimmerManagers = new List<BottomTrimmerStudManagerWithCustomBlock>();
            }
            else
            {
                var maximumNeeded = jOpening.SillPool.SharedSegments.Count * 4 - 2;

                if (jOpening.BottomTrimmerManagers.Count > maximumNeeded)
                {
                    var index = maximumNeeded;
                    var removeCount = jOpening.BottomTrimmerManagers.Count - index;

                    // Beams are deleted while the managers are still in the list, and RemoveRange
                    // then drops them all at once.
                    for (int i = index; i < jOpening.BottomTrimmerManagers.Count; i++)
                    {
                        // DELETE ALL not maximum needed
                        jOpening.BottomTrimmerManagers[i].GetAllBeams(_doc).DeleteElements(_doc);
                    }

                    jOpening.BottomTrimmerManagers.RemoveRange(index, removeCount);
                }
            }
        }

        /// <summary>
        /// Builds a manager with one vertical segment at the chosen sill end, stored in LeftStuds
        /// for either side. LeftStuds.Side is the sill side and the segment gets the opposite one:
        /// Left and Right for a left trimmer, Right and Left for a right one. When existing is
        /// given, that manager is rewritten with the same segment and type; the new manager is
        /// still returned, but callers do not store it.
        /// </summary>
        private BottomTrimmerStudManagerWithCustomBlock CreateBottomTrimmerManager(Line originalSillLine, bool left,
            CustomConnectionBase customTrimmerType, BottomTrimmerStudManagerWithCustomBlock existing = null)
        {
            var sillLine = GetTempBottomTrimerLine(originalSillLine, left);

            var sillFrameSide = FrameSide.Left;
            var lineFrameSide = FrameSide.Right;
            if (!left)
            {
                sillFrameSide = FrameSide.Right;
                lineFrameSide = FrameSide.Left;
            }

            var lineSill = new VerticalFrameSegment(sillLine, 0, lineFrameSide);

            var bottomTrimerManagerSillLeft = new BottomTrimmerStudManagerWithCustomBlock(0, customTrimmerType);
            bottomTrimerManagerSillLeft.LeftStuds.Segments.Add(lineSill);
            bottomTrimerManagerSillLeft.LeftStuds.Side = sillFrameSide;

            if (existing != null)
            {
                existing.CustomTrimmerType = customTrimmerType;
                // Assigned before Segments.Clear removes the old segment, so the new segment takes
                // over the existing segment's FramingBeamsMngr.
                lineSill.ProfileCurve.FramingBeamsMngr = existing.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
                existing.LeftStuds.Side = sillFrameSide;
                existing.LeftStuds.Segments.Clear();
                existing.LeftStuds.Segments.Add(lineSill);
            }

            return bottomTrimerManagerSillLeft;
        }

        /// <summary>
        /// Returns a line of length 2 that starts at the sill's start point (left) or end point
        /// (right) and runs along BottomToTop. Example: for a sill from (0,0,3) to (4,0,3) with
        /// BottomToTop (0,0,1), the right side gives (4,0,3) to (4,0,5).
        /// </summary>
        private Line GetTempBottomTrimerLine(Line originalSillLine, bool left)
        {
            var startPoint = originalSillLine.GetEndPoint(0);
            if (!left)
                startPoint = originalSillLine.GetEndPoint(1);

            return LineUtils.NewLineBound(startPoint, startPoint + _frameVectors.BottomToTop * 2);
        }
    }
}
