/*
 * Builds and keeps in step the shared elements of a joined opening: headers, top support headers,
 * the two outer kings and sills. Each shared pool follows one pattern. The calculation model gives
 * the segments that are needed, and an existing pool is resized to the same count. Surplus entries
 * have their beams deleted and are removed, and missing ones are appended from the needed set.
 * Each remaining entry then copies geometry and settings from the needed entry at the same index,
 * so existing beams are reused by position. A sill or header is only framed when its midpoint can
 * connect to the profile in its direction; otherwise it is deleted. Progress checks stop the work
 * early and return true when the user terminated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Frame = LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// Computes the needed shared headers, each configured by GetHeaderConfiguration. An
        /// existing pool with entries is reconciled in place and returned. Otherwise the fresh set
        /// is returned, and this method does not store it on the opening.
        /// </summary>
        private SharedHeaders GetNewOrUpdatedSharedHeaders(JoinedFrameOpening jOpening, StudType headerStudType)
        {
            var sharedHeaderSegments = _calculationModel.CalculateHeaderPool(_doc, headerStudType);
            var needed = new SharedHeaders();
            foreach (var sh in sharedHeaderSegments.SharedSegments)
            {
                var currentHeaderInfo = jOpening.GetHeaderConfiguration(sh, _frame, _frameHost);
                needed.AddSharedSegment(sh, currentHeaderInfo, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth());
            }

            if (jOpening.HeaderPool != null && jOpening.HeaderPool.SharedSegments.Any())
            {
                needed = CreateUpdateOpeningHeader(jOpening, jOpening.HeaderPool.SharedSegments, needed);
                needed = jOpening.HeaderPool;
            }

            return needed;
        }

        /// <summary>
        /// Reconciles a header pool with the needed set. Example: with 3 existing and 2 needed, the
        /// beams of entry 2 are deleted and RemoveRange(2, 1) drops it. With 1 existing and 3
        /// needed, needed entries 1 and 2 are appended. An empty pool returns the needed set
        /// untouched; otherwise the opening's HeaderPool is returned.
        /// </summary>
        private SharedHeaders CreateUpdateOpeningHeader(JoinedFrameOpening jOpening,
            List<SharedSegmentAndHeader> sharedSegments, SharedHeaders needed)
        {
            if (sharedSegments.Any())
            {
                if (sharedSegments.Count() != needed.SharedSegments.Count)
                {
                    if (sharedSegments.Count > needed.SharedSegments.Count)
                    {
                        var start = needed.SharedSegments.Count;
                        var count = sharedSegments.Count - needed.SharedSegments.Count;
                        // Beams are deleted before RemoveRange, because the entries are the way to
                        // reach those beams.
                        for (var i = start; i < sharedSegments.Count; i++)
                        {
                            DocumentUtils.DeleteElements(sharedSegments[i].Header.GetAllBeams(_doc, true), _doc);
                        }
                        sharedSegments.RemoveRange(start, count);
                    }
                    else
                    {
                        var start = sharedSegments.Count;
                        var count = needed.SharedSegments.Count - sharedSegments.Count;
                        // The appended entries are the needed objects themselves, so the copy loop
                        // below assigns them their own values.
                        sharedSegments.AddRange(needed.SharedSegments.GetRange(start, count));
                    }
                }


                // Matching by index: after resizing, both lists have the same length, and each
                // kept entry takes its shared segment, header curve, document, vectors, layer
                // width and settings from needed entry i.
                for (var i = 0; i < sharedSegments.Count; i++)
                {
                    sharedSegments[i].SharedSegment = needed.SharedSegments[i].SharedSegment;
                    sharedSegments[i].Header.TopSegment.ProfileCurve.SetCurve(sharedSegments[i].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
                    sharedSegments[i].Doc = needed.SharedSegments[i].Doc;
                    sharedSegments[i].Fv = needed.SharedSegments[i].Fv;
                    sharedSegments[i].CurrentLayerWidth = needed.SharedSegments[i].CurrentLayerWidth;
                    sharedSegments[i].SetHeaderSettings(needed.SharedSegments[i].HeaderSettings);
                }
                needed = jOpening.HeaderPool;
            }

            return needed;
        }

        /// <summary>
        /// Frames one header, or top support header, with CustomHeaderFramer along its top segment.
        /// Any exception is swallowed, leaving whatever was done so far.
        /// </summary>
        public void CreateUpdateOpeningHeader(string openingUid, StudType headerStudType, OpeningHeader header, SharedSegmentAndHeaderSimple customHeader)
        {
            try
            {
                var headerSegment = header.TopSegment;
                var startPoint = headerSegment.ProfileCurve.GetStartPoint();
                var endPoint = headerSegment.ProfileCurve.GetEndPoint();
                var currentV = _frameVectors.BottomToTop;
                var currentLine = headerSegment.ProfileCurve.GetCurve() as Line;
                if (currentLine != null)
                {
                    // For a straight header the offset direction is perpendicular to the header in
                    // the frame plane, flipped to the bottom-to-top side, so a sloped header is
                    // pushed square to itself. A non-line curve keeps BottomToTop.
                    currentV = currentLine.Direction.CrossProduct(_frameVectors.Normal);
                    if (!currentV.IsVectorPointingToSide(_frameVectors.BottomToTop, 0))
                    {
                        currentV = currentV.Negate();
                    }
                }

                // The header is framed only when its midpoint, looking upward, can connect to the
                // profile; otherwise the header's elements are deleted.
                if (FrameOpeningUtils.CanPointsConnectToProfileByDirection(_intersectManager, (startPoint + endPoint) / 2, startPoint, endPoint, _frameVectors.BottomToTop))
                {
                    var updater = new CustomHeaderFramer(_wallFramingManager, headerStudType);
                    var beams = updater.GetCustomHeader(customHeader);
                    // The segment's framing beams are resized to the definition's total beam count
                    // before framing, so the framer finds one slot per beam.
                    headerSegment.RemoveAddSegmentFramingBeams(beams.Definition.GetTotalBeamCount(),
                        _wallFramingManager.FrameHost.Document);
                    updater.CreateUpdateCustomHeader(updater.GetCustomHeader(customHeader), startPoint, currentV, endPoint, headerSegment,
                        currentV,
                        new HorOpeningElementConnectionData { Connection = customHeader.SharedSegment.LeftConnection },
                        new HorOpeningElementConnectionData { Connection = customHeader.SharedSegment.RightConnection },
                        openingUid, true, delegate (double distance) { return distance; },
                        delegate
                        {
                            return GetTopCrippleData(_jOpening, customHeader);
                        });
                    if (headerSegment?.ProfileCurve != null)
                    {
                        // Each resulting beam is registered with the overlay manager under the
                        // header stud type and opening uid.
                        headerSegment.GetAllBeams(_doc).ForEach(x =>
                        {
                            OpeningUpdater.OverlayManagerSingelton.AddSillHeader(x, headerStudType, openingUid);
                        });
                    }
                }
                else
                {
                    FrameDeleter.Delete(header, _doc);
                }
            }
            catch
            {
                // ignored
            }
        }


        #region Top support pool

        /// <summary>
        /// Top support version of GetNewOrUpdatedSharedHeaders. The pool is checked only for null;
        /// an empty pool falls through the inner method's Any check and gets the fresh set back.
        /// </summary>
        private SharedHeadersSimple GetNewOrUpdatedSharedTopSupportHeaders(JoinedFrameOpening jOpening, StudType headerStudType)
        {
            var sharedHeaderSegments = _calculationModel.CalculateHeaderPool(_doc, headerStudType);
            var needed = new SharedHeadersSimple();
            foreach (var sh in sharedHeaderSegments.SharedSegments)
            {
                var currentHeaderInfo = GetTopSupportHeaderConfig(jOpening, sh);
                needed.AddSharedSegment(sh, currentHeaderInfo, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth());
            }

            if (jOpening.TopSupportPool != null)
            {
                needed = CreateUpdateOpeningTopSupportHeader(jOpening, jOpening.TopSupportPool.SharedSegments, needed);
            }

            return needed;
        }

        #endregion

        public DefaultOpeningFrameInfoBase GetTopSupportHeaderConfig(JoinedFrameOpening jOpening, SharedOpeningSegmentWithInBetweens headerSegment)
        {
            // Starts from the settings of the biggest opening sharing this segment. When the tool
            // setting asks for it, the settings are replaced by the window defaults for the
            // segment's full original length. If that lookup returns null, the biggest opening's
            // settings are kept.
            var opening = jOpening.FindBiggestOpening(headerSegment.SharedSegment.SharedBetween);
            var currentHeaderInfo = opening.OpeningSettings;

            if (_frame.CommonWallFrameInfo.ToolsSettings.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth)
            {
                var length = ((Curve)headerSegment.GetOriginalLine(_frameVectors, _jOpening)).ApproximateLength;
                var frameConfigurationData = _frame.GetFrameConfigurationData(_frameHost, WallOpeningType.Window);
                var newConfig = _frame.DefaultFrameInfo.GetDefaultOpeningFramingSettings(_frame, frameConfigurationData, _frameHost, opening, _doc, length);
                if (newConfig != null)
                {
                    currentHeaderInfo = newConfig;
                }
            }

            return currentHeaderInfo;
        }

        /// <summary>
        /// Frames each top support header and stores the pool on the opening only after every entry
        /// is done. Returns true when the user terminated; the pool is then not stored. Returns
        /// false otherwise, including after a swallowed exception.
        /// </summary>
        private bool CreateUpdateOpeningTopSupportHeader(JoinedFrameOpening jOpening, StudType headerStudType)
        {
            try
            {
                var joinedHeaders = GetNewOrUpdatedSharedTopSupportHeaders(jOpening, headerStudType);
                foreach (var joinedHeader in joinedHeaders.SharedSegments)
                {
                    var reFrameHorizontalJoins = true;
                    var line = joinedHeader.Header.TopSegment.ProfileCurve.GetLine();
                    // The line first loses the header's stop distance and lengthening at each end,
                    // then gains the top support ones. Example: a left stop of 0.5 plus 0.1
                    // replaced by 0.2 plus 0 shortens the left end by 0.4.
                    line = line.LengthenLine(-(joinedHeader.SharedSegment.LeftDistanceToStop + joinedHeader.SharedSegment.LeftLengthened),
                        -(joinedHeader.SharedSegment.RightDistanceToStop + joinedHeader.SharedSegment.RightLengthened));
                    line = line.LengthenLine(joinedHeader.SharedSegment.TopSupportHeaderLeftDistanceToStop + joinedHeader.SharedSegment.TopSupportHeaderLeftLengthened,
                        joinedHeader.SharedSegment.TopSupportHeaderRightDistanceToStop + joinedHeader.SharedSegment.TopSupportHeaderRightLengthened);
                    var _topSupportHeaderManager = new TopSupportHeaderManager(_wallFramingManager, reFrameHorizontalJoins, line);
                    _topSupportHeaderManager.CalaculateHeaderPosition(joinedHeader);
                    CreateUpdateOpeningHeader(jOpening.OpeningUid, StudType.TopSupportHeaderStud, joinedHeader.Header, joinedHeader);
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return true;
                        }
                    }
                }

                jOpening.TopSupportPool = joinedHeaders;
            }
            catch
            {
                // ignored
            }

            return false;
        }

        #region SHARED TOP SUPPORT HEADER

        /// <summary>
        /// Same reconciliation as the header pool, but for top support entries; an empty existing
        /// list returns the needed set.
        /// </summary>
        private SharedHeadersSimple CreateUpdateOpeningTopSupportHeader(JoinedFrameOpening jOpening, List<SharedSegmentAndHeaderSimple> sharedSegments, SharedHeadersSimple needed)
        {
            if (sharedSegments.Any())
            {
                if (sharedSegments.Count() != needed.SharedSegments.Count)
                {
                    if (sharedSegments.Count > needed.SharedSegments.Count)
                    {
                        var start = needed.SharedSegments.Count;
                        var count = sharedSegments.Count - needed.SharedSegments.Count;
                        for (var i = start; i < sharedSegments.Count; i++)
                        {
                            DocumentUtils.DeleteElements(sharedSegments[i].Header.GetAllBeams(_doc, true), _doc);
                        }

                        sharedSegments.RemoveRange(start, count);
                    }
                    else
                    {
                        var start = sharedSegments.Count;
                        var count = needed.SharedSegments.Count - sharedSegments.Count;
                        sharedSegments.AddRange(needed.SharedSegments.GetRange(start, count));
                    }
                }


                for (var i = 0; i < sharedSegments.Count; i++)
                {
                    sharedSegments[i].SharedSegment = needed.SharedSegments[i].SharedSegment;
                    sharedSegments[i].Header.TopSegment.ProfileCurve.SetCurve(sharedSegments[i].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
                    sharedSegments[i].Doc = needed.SharedSegments[i].Doc;
                    sharedSegments[i].Fv = needed.SharedSegments[i].Fv;
                    sharedSegments[i].CurrentLayerWidth = needed.SharedSegments[i].CurrentLayerWidth;
                    sharedSegments[i].SetHeaderSettings(needed.SharedSegments[i].HeaderSettings);
                }

                needed = jOpening.TopSupportPool;
            }

            return needed;
        }

        #endregion END SHARED TOP SUPPORT HEADER

        /// <summary>
        /// Places the two outer kings of the joined opening. The left king runs along the first
        /// in-between's Right line and the right king along the last in-between's Left line.
        /// Returns true only when the user terminated.
        /// </summary>
        private bool CreateUpdateKing(JoinedFrameOpening jOpening)
        {
            var kingLeftLine = _inBetweens.First().InBetween.Right.Line.GetLine();
            var kingRightLine = _inBetweens.Last().InBetween.Left.Line.GetLine();
            var leftKingConfig = jOpening.GetKingSettings(FramingExtensions4D.Frame.FrameSide.Left, _frame, _frameHost);
            var rightKingConfig = jOpening.GetKingSettings(FramingExtensions4D.Frame.FrameSide.Right, _frame, _frameHost);
            var leftTrimmerSettings = jOpening.GetTrimmerSettings(FramingExtensions4D.Frame.FrameSide.Left, _frame, _frameHost);
            var rightTrimmerSettings = jOpening.GetTrimmerSettings(FramingExtensions4D.Frame.FrameSide.Right, _frame, _frameHost);

            // A missing manager is created with one segment; an existing one keeps its segment and
            // beams and only gets the new curve and config.
            if (jOpening.LeftKingManager == null)
            {
                jOpening.LeftKingManager = new KingStudManagerWithCustomBlock(1, leftKingConfig);
                var leftKingSegment = new VerticalFrameSegment(kingLeftLine, 0, FramingExtensions4D.Frame.FrameSide.Left);
                jOpening.LeftKingManager.LeftStuds.Segments.Add(leftKingSegment);
            }
            else
            {
                jOpening.LeftKingManager.GetLeftSegment().ProfileCurve.SetCurve(kingLeftLine);
                jOpening.LeftKingManager.CustomKingType = leftKingConfig;
            }

            if (jOpening.RightKingManager == null)
            {
                jOpening.RightKingManager = new KingStudManagerWithCustomBlock(1, rightKingConfig);
                var rightKingSegment = new VerticalFrameSegment(kingRightLine, 0, FramingExtensions4D.Frame.FrameSide.Right);
                // The right king's segment also goes into LeftStuds, which is why GetLeftSegment
                // is used for both kings.
                jOpening.RightKingManager.LeftStuds.Segments.Add(rightKingSegment);
            }
            else
            {
                jOpening.RightKingManager.GetLeftSegment().ProfileCurve.SetCurve(kingRightLine);
                jOpening.RightKingManager.CustomKingType = rightKingConfig;
            }

            // Each king is tied to the uid of the outermost opening on its side.
            jOpening.LeftKingManager.AttachedToOpeningUid = jOpening.GetMostLeftOpening().OpeningInfo.OpeningUID;
            jOpening.RightKingManager.AttachedToOpeningUid = jOpening.GetMostRightOpening().OpeningInfo.OpeningUID;

            if (Progress.IsShown)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }

            var deletedVerticalOpeningElementsManager = DeletedVerticalOpeningElementsManagerFactory.Create(_wallFramingManager, jOpening);
            var updater = new KingUpdater(_frameHost, _frame, jOpening.OpeningUid, _frameHostLevel,
                _intersectManager, _wallFramingManager, deletedVerticalOpeningElementsManager);

            // The left king is pushed right to left. Its offset is the left trimmer's offset width
            // plus the king manager's extra offset; the right king mirrors this.
            updater.CreateUpdateKingStudsBySide(
                leftKingConfig.CustomKingTypeLeft,
                jOpening.LeftKingManager.GetLeftSegment(), _frameVectors.LeftToRight.Negate(),
                jOpening.LeftTrimmerManager.GetOffsetWidth(FramingExtensions4D.Frame.FrameSide.Left) + jOpening.LeftKingManager.GetAdditionalOffset(FramingExtensions4D.Frame.FrameSide.Left), FramingExtensions4D.Frame.FrameSide.Left);

            if (Progress.IsShown)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }

            updater.CreateUpdateKingStudsBySide(
                rightKingConfig.CustomKingTypeRight,
                jOpening.RightKingManager.GetLeftSegment(), _frameVectors.LeftToRight,
                jOpening.RightTrimmerManager.GetOffsetWidth(FramingExtensions4D.Frame.FrameSide.Right) + jOpening.RightKingManager.GetAdditionalOffset(FramingExtensions4D.Frame.FrameSide.Right), FramingExtensions4D.Frame.FrameSide.Right);

            try
            {
                // When the deleted-elements manager fixes horizontal elements and either side's
                // trimmer settings ask to connect to the top plate, the trimmers are framed again.
                // Any exception here is swallowed.
                if (deletedVerticalOpeningElementsManager.FixHorizontalElements())
                {
                    if (leftTrimmerSettings.CustomTypeLeft.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints ||
                        rightTrimmerSettings.CustomTypeRight.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints)
                    {
                        CreateUpdateTrimmer(jOpening);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        #region Sill

        /// <summary>
        /// Frames each shared sill and stores the pool on the opening only when the loop completes;
        /// a user termination returns without storing it.
        /// </summary>
        private void CreateUpdateOpeningSill(JoinedFrameOpening jOpening)
        {
            try
            {
                var sills = GetNewOrUpdatedSharedSills(jOpening);
                foreach (var openingSill in sills.SharedSegments)
                {
                    CreateUpdateOpeningSill(openingSill, jOpening.OpeningUid);
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return;
                        }
                    }
                }

                jOpening.SillPool = sills;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Sill version of the pool reconciliation, inlined on the opening's SillPool. It uses the
        /// frame vectors and core layer width, and it copies no layer width onto kept entries.
        /// </summary>
        private SharedSills GetNewOrUpdatedSharedSills(JoinedFrameOpening jOpening)
        {
            var sharedSillSegments = _calculationModel.CalculateSillPool(_doc);
            var needed = new SharedSills();
            foreach (var sh in sharedSillSegments.SharedSegments)
            {
                var opening = jOpening.FindBiggestOpening(sh.SharedSegment.SharedBetween);
                var currentSillInfo = opening.OpeningSettings;
                needed.AddSharedSegment(sh, currentSillInfo, _doc, _frameVectors, _coreLayerWidth);
            }

            if (jOpening.SillPool != null && jOpening.SillPool.SharedSegments.Any())
            {
                if (jOpening.SillPool.SharedSegments.Count != needed.SharedSegments.Count)
                {
                    if (jOpening.SillPool.SharedSegments.Count > needed.SharedSegments.Count)
                    {
                        var start = needed.SharedSegments.Count;
                        var count = jOpening.SillPool.SharedSegments.Count - needed.SharedSegments.Count;
                        for (var i = start; i < jOpening.SillPool.SharedSegments.Count; i++)
                        {
                            DocumentUtils.DeleteElements(jOpening.SillPool.SharedSegments[i].Sill.GetAllBeams(_doc, true), _doc);
                        }

                        jOpening.SillPool.SharedSegments.RemoveRange(start, count);
                    }
                    else
                    {
                        var start = jOpening.SillPool.SharedSegments.Count;
                        var count = needed.SharedSegments.Count - jOpening.SillPool.SharedSegments.Count;
                        jOpening.SillPool.SharedSegments.AddRange(needed.SharedSegments.GetRange(start, count));
                    }
                }


                for (var i = 0; i < jOpening.SillPool.SharedSegments.Count; i++)
                {
                    jOpening.SillPool.SharedSegments[i].SharedSegment = needed.SharedSegments[i].SharedSegment;
                    jOpening.SillPool.SharedSegments[i].Sill.BottomSegment.ProfileCurve.SetCurve(jOpening.SillPool.SharedSegments[i].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
                    jOpening.SillPool.SharedSegments[i].Doc = needed.SharedSegments[i].Doc;
                    jOpening.SillPool.SharedSegments[i].Fv = needed.SharedSegments[i].Fv;
                    jOpening.SillPool.SharedSegments[i].SetSillSettings(needed.SharedSegments[i].SillSettings);
                }

                needed = jOpening.SillPool;
            }

            return needed;
        }

        /// <summary>
        /// Frames one shared sill downward with CustomSillFramer, or deletes it when its midpoint
        /// cannot reach the profile below. Exceptions are swallowed.
        /// </summary>
        public void CreateUpdateOpeningSill(SharedSegmentAndSill openingSill, string openingUid)
        {
            try
            {
                var bottomSegment = openingSill.Sill.BottomSegment;
                if (bottomSegment?.ProfileCurve != null)
                {
                    var vectorToBottom = _frameVectors.BottomToTop.Negate();
                    if (IsJoinedSillBottomValid(openingSill, _intersectManager, vectorToBottom))
                    {
                        // Lengthen values are doubled and made positive. Example: LeftLengthened
                        // of -0.25 gives 0.5.
                        var leftLengthen = Math.Abs(openingSill.SharedSegment.LeftLengthened * 2);
                        var rightLengthen = Math.Abs(openingSill.SharedSegment.RightLengthened * 2);
                        var startPoint = bottomSegment.ProfileCurve.GetStartPoint();
                        var endPoint = bottomSegment.ProfileCurve.GetEndPoint();

                        var leftJoinedData = new HorOpeningElementConnectionData
                        {
                            Lengthen = leftLengthen,
                            Connection = openingSill.SharedSegment.LeftConnection
                        };

                        var rightJoinedData = new HorOpeningElementConnectionData
                        {
                            Lengthen = rightLengthen,
                            Connection = openingSill.SharedSegment.RightConnection
                        };

                        // The segment's framing beams are resized to the sill definition's total
                        // beam count before framing.
                        bottomSegment.RemoveAddSegmentFramingBeams(openingSill.SillSettings.CustomConnection.Definition.GetTotalBeamCount(),
                            _wallFramingManager.FrameHost.Document);
                        var updater = new CustomSillFramer(_wallFramingManager);
                        updater.CreateUpdateCustomSill(openingSill.SillSettings.CustomConnection, startPoint, vectorToBottom, endPoint,
                            bottomSegment, _frameVectors.BottomToTop,
                            leftJoinedData, rightJoinedData, openingUid, true, null);
                    }
                    else
                    {
                        FrameDeleter.Delete(openingSill.Sill, _doc);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Tests whether the sill's midpoint can connect to the profile in the given direction.
        /// Returns true when the sill, its bottom segment or its curve is null, so a missing
        /// segment never counts as invalid.
        /// </summary>
        public static bool IsJoinedSillBottomValid(SharedSegmentAndSill openingSill, ProfileIntersectionProvider intersectManager, XYZ vectorToBottom)
        {
            var bottomSegment = openingSill?.Sill?.BottomSegment;
            if (bottomSegment?.ProfileCurve != null)
            {
                var startPoint = bottomSegment.ProfileCurve.GetStartPoint();
                var endPoint = bottomSegment.ProfileCurve.GetEndPoint();
                return FrameOpeningUtils.CanPointsConnectToProfileByDirection(intersectManager, (startPoint + endPoint) / 2, startPoint, endPoint, vectorToBottom);
            }
            return true;
        }

        #endregion
    }
}
