/*
 * Carries plate splits across a T connection between two framed walls. ExtendToAndSplit checks
 * this frame's T-butt settings, then for each 90-degree core end passes the matching end segment
 * to Extend. Extend finds which top and bottom plate rows call for lengthening or shortening and
 * turns them into SegmentSplitInfo entries. It hands them to the updater of the frame on Wall1,
 * updates that frame, flags Wall1 in the global cache and regenerates the document.
 * ExtendConnectingIsTButt builds the same kind of list the other way round, from a given T-butt
 * frame's end, and returns it without applying it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T {
    using System.Collections.Generic;
    using System.Linq;
    using LanmeNo.CompoundStructureExtensions.Classes;
    using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
    using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
    using LanmeNo.Revit.FramingExtensions4D.Frame;

    using Autodesk.Revit.DB;

    /// <summary>
    /// Works on the Frame, ConnectionInfo, CurrentWallProfile and Doc held by the base class; both
    /// directions pair plate rows of one frame with split data of the other by row number.
    /// </summary>
    public class TJoinPanelSplitter : TJoinPanelSplitterBase {
        public TJoinPanelSplitter(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile, Document doc)
            : base(frame, connectionInfo, wallsProfile, doc) {
        }

        /// <summary>
        /// Any exception from the settings check or either Extend call is swallowed, so a failed
        /// connection leaves the frames as they were.
        /// </summary>
        public override void ExtendToAndSplit() {
            try {
                if (this.SplitTConnectionByTButtSettings()) {
                    // The core start is paired with the left end segment and the core end with the
                    // right one; a 90-degree test runs for each end, so both ends can be processed
                    // in one call.
                    if (this.ConnectionInfo.IsCoreStart90DegreeConnection) this.Extend(this.ConnectionInfo.CoreStartInfo, this.ConnectionInfo.CoreStart, this.Frame.GetLeftEndFrameSegment());
                    if (this.ConnectionInfo.IsCoreEnd90DegreeConnection) this.Extend(this.ConnectionInfo.CoreEndInfo, this.ConnectionInfo.CoreEnd, this.Frame.GetRightEndFrameSegment());
                }
            }
            catch {
            }
        }

        private bool SplitTConnectionByTButtSettings() {
            return TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(this.Frame);
        }


        /// <summary>
        /// Splits here go to the frame on Wall1, not to this frame, and they are applied within
        /// this call; errors are swallowed like in the caller.
        /// </summary>
        protected void Extend(WallJoinInfo connectionInfo, XYZ coreEndPoint, EndFrameSegment frameEnd) {
            List<SegmentSplitInfo> splits = new List<SegmentSplitInfo>();
            try {
                // Only one-side-cut connections where Wall0 has an F-type join and Wall1 a T join
                // qualify.
                if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.OneSideCut && WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType) && connectionInfo.Wall1JoinType == WallJoinType.T) {
                    if (TopBottomExtender.ValidateForExtendingTop(this.Frame, 1) || TopBottomExtender.ValidateForExtendingBottom(this.Frame, 1)) {
                        // Looks up the layer of Wall1 that matches this wall's needed layer;
                        // without one there is no connecting frame to split.
                        CompoundStructureLayerInfo layerOfConFrame = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, this.CurrentWallProfile.NeededLayer).GetCurrentLayer();
                        if (layerOfConFrame != null) {
                            TotalFrame connectingFrame = GetConnectingFrame(connectionInfo, layerOfConFrame);
                            // The connecting frame is passed as the frame to split, so its own
                            // T-butt settings and splittability decide, with this frame as the
                            // butting one.
                            if (ValidateTop(connectingFrame, this.Frame)) {
                                // Synch is called with this frame's top plate block before that
                                // block's items are used to index the end's PlateSplitData in the
                                // one-to-one mapping.
                                frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate.Synch(this.Frame.DefaultFrameInfo.TopPlateSettings.Block);

                                //map
                                var frameSettingsAndSplitSetting = this.MapPlatesToSplitPlateSettings(this.MapPlatesToSplitPlateSettingsOneToOne(frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate, Frame.DefaultFrameInfo.TopPlateSettings), connectingFrame.DefaultFrameInfo.TopPlateSettings);
                                foreach (var split in frameSettingsAndSplitSetting) {
                                    // Rows whose split asks for neither shortening nor lengthening
                                    // by the connected layer produce no split.
                                    if (split.Split.LengthenShortenByConnectedLayer != Shorthen1OrLengthen2.None)
                                        splits.Add(GetSplitInfo(split.PlateRowNumber, true, connectionInfo, this.CurrentWallProfile.ProfilePlane));
                                }
                            }
                            // Same steps as the top branch, using bottom plate settings, with
                            // isTop false so the offset comes from the bottom plate height.
                            if (ValidateBottom(connectingFrame, this.Frame)) {
                                frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate.Synch(this.Frame.DefaultFrameInfo.BottomPlateSettings.Block);
                                var frameSettingsAndSplitSetting = this.MapPlatesToSplitPlateSettings(this.MapPlatesToSplitPlateSettingsOneToOne(frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate, Frame.DefaultFrameInfo.BottomPlateSettings), connectingFrame.DefaultFrameInfo.BottomPlateSettings);
                                foreach (var split in frameSettingsAndSplitSetting) {
                                    if (split.Split.LengthenShortenByConnectedLayer != Shorthen1OrLengthen2.None)
                                        splits.Add(GetSplitInfo(split.PlateRowNumber, false, connectionInfo, this.CurrentWallProfile.ProfilePlane));
                                }
                            }
                            // The updater and the document regeneration run only when at least one
                            // row needs a split.
                            if (splits.Any()) {
                                var updater = FramingUpdater.GetUpdaterForFrame(new FramingHost(connectionInfo.Wall1), connectingFrame);
                                updater.SetTJoinSplitsFromOtherFrame(splits);
                                updater.UpdateFrame(connectingFrame, false);
                                // Marks Wall1 in the global cache under a key built from its
                                // UniqueId, after its frame has been updated.
                                GlobalCache.CacheManager.Set($"HostFramesModifiedRefreshIfCollectedFrameInfoPrior-{connectionInfo.Wall1.UniqueId}", true);
                                LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(this.Doc);

                            }
                        }
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Reverse direction: this.Frame receives the splits and tButtFrame supplies the end
        /// settings; the list is returned for the caller to apply, and it is empty when no
        /// condition holds or an exception occurs.
        /// </summary>
        public List<SegmentSplitInfo> ExtendConnectingIsTButt(TotalFrame tButtFrame, WallJoinInfo connectionInfo) {
            List<SegmentSplitInfo> splits = new List<SegmentSplitInfo>();
            try {
                var connectingFrame = tButtFrame;
                /*connectionInfo.Wall1 == coreWall -> we are modifying the other-line-framed-wall */
                /*connectionInfo.Wall0 == tButtWall -> do not modify; already modified*/
                if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.OneSideCut && WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType)) {
                    if (TopBottomExtender.ValidateForExtendingTop(this.Frame, 1) || TopBottomExtender.ValidateForExtendingBottom(this.Frame, 2)) {
                        // The split plane comes from Wall0's profile in the needed layer, while
                        // GetSplitInfo records Wall0 as the T-joiner.
                        HostObjectProfileInLayer framingProfileInLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall0, this.CurrentWallProfile.NeededLayer);
                        if (framingProfileInLayer.GetCurrentLayer() != null) {
                            var tButFrame = GetFrameEnd(tButtFrame, connectionInfo);
                            // this.Frame is the frame to split, so its settings and splittability
                            // are checked against the T-butt frame.
                            if (this.ValidateTop(this.Frame, tButtFrame)) {
                                // Split data is read from the T-butt frame's end and numbered by
                                // the T-butt frame's plate rows, then re-keyed onto this frame's
                                // plate rows.
                                var frameSettingsAndSplitSetting = this.MapPlatesToSplitPlateSettings(
                                    this.MapPlatesToSplitPlateSettingsOneToOne(tButFrame.ConnectionConfig.PlatesSplitInfo.TopPlate, connectingFrame.DefaultFrameInfo.TopPlateSettings),
                                    this.Frame.DefaultFrameInfo.TopPlateSettings);

                                foreach (var split in frameSettingsAndSplitSetting) {
                                    if (split.Split.LengthenShortenByConnectedLayer != Shorthen1OrLengthen2.None)
                                        splits.Add(GetSplitInfo(split.PlateRowNumber, true, connectionInfo, framingProfileInLayer.ProfilePlane));
                                }
                            }
                            if (this.ValidateBottom(this.Frame, tButtFrame)) {
                                var frameSettingsAndSplitSetting = this.MapPlatesToSplitPlateSettings(this.MapPlatesToSplitPlateSettingsOneToOne(tButFrame.ConnectionConfig.PlatesSplitInfo.BottomPlate, connectingFrame.DefaultFrameInfo.BottomPlateSettings), this.Frame.DefaultFrameInfo.BottomPlateSettings);
                                foreach (var split in frameSettingsAndSplitSetting) {
                                    if (split.Split.LengthenShortenByConnectedLayer != Shorthen1OrLengthen2.None)
                                        splits.Add(GetSplitInfo(split.PlateRowNumber, false, connectionInfo, framingProfileInLayer.ProfilePlane));
                                }
                            }
                        }
                    }
                }
            }
            catch {
            }
            return splits;
        }


        /// <summary>
        /// Chooses which side segment of the T-butt frame faces the connection, from Wall0End (0 or
        /// 1) and Wall0's orientation.
        /// </summary>
        private static EndFrameSegment GetFrameEnd(TotalFrame tButtFrame, WallJoinInfo connectionInfo) {
            int wallEnd = connectionInfo.Wall0End;

            var locCurve = LanmeNo.Geometry.LocationUtils.GetLocationCurve(connectionInfo.Wall0);
            var isPointingLeft = LanmeNo.Geometry.VectorUtils.IsVectorPointingToSide(LanmeNo.Geometry.LocationUtils.GetVectorOfElementLocationCurve(connectionInfo.Wall0), LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectStartToEndDirectionFraming(connectionInfo.Wall0), 0);
            // When Wall0's location curve direction does not point to the same side as its framing
            // start-to-end direction, the end index is flipped: 0 becomes 1, and 1 becomes (1+1)%2
            // = 0.
            if (!isPointingLeft) wallEnd = (wallEnd + 1) % 2; //reverse it

            // Index 0 selects the left segment; anything else selects the right one.
            return tButtFrame.GetSideSegment(wallEnd == 0 ? FrameSide.Left : FrameSide.Right);
        }

        /// <summary>
        /// One plate row: its global row number, the join item it belongs to, and the split data
        /// applied to it.
        /// </summary>
        private class PlateAndSplitSettings {
            public int PlateRowNumber { get; set; }
            public CustomJoinItemWithType Plate { get; set; }
            public FrameJoinSplitData Split { get; set; }

            public PlateAndSplitSettings(
                int plateRowNumber,
                LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomJoinItemWithType plate,
                LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.FrameJoinSplitData split) {
                this.PlateRowNumber = plateRowNumber;
                this.Plate = plate;
                this.Split = split;
            }
        }

        /// <summary>
        /// Numbers every plate of the block with a running row index and gives all plates of one
        /// item that item's split data.
        /// </summary>
        private List<PlateAndSplitSettings> MapPlatesToSplitPlateSettingsOneToOne(
                PlateSplitShortenSettings plateSplitSettings,
                LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model.PlateSettings plateSettings) {
            List<PlateAndSplitSettings> ret = new List<PlateAndSplitSettings>();
            int plateRowNumber = 0;
            int tButfeaturesCounter = 0;
            // For items A with Count 2 and B with Count 1, rows 0 and 1 get PlateSplitData[0] and
            // row 2 gets PlateSplitData[1]. PlateSplitData therefore needs an entry for each item.
            foreach (var plateEntity in plateSettings.Block.Definition.Items) {
                for (int pltcnt = 0; pltcnt < plateEntity.JoinItemDefinition.Count; pltcnt++) {
                    ret.Add(new PlateAndSplitSettings(plateRowNumber, plateEntity, plateSplitSettings.PlateSplitData[tButfeaturesCounter]));
                    plateRowNumber++;
                }
                tButfeaturesCounter++;
            }
            return ret;
        }
        /// <summary>
        /// Renumbers the other frame's plate rows and attaches the split data found under the same
        /// row number in the first list.
        /// </summary>
        private List<PlateAndSplitSettings> MapPlatesToSplitPlateSettings(List<PlateAndSplitSettings> plateSplitSettingsOfTButt, LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model.PlateSettings plateSettings) {
            List<PlateAndSplitSettings> ret = new List<PlateAndSplitSettings>();
            int plateRowNumber = 0;
            foreach (var plateEntity in plateSettings.Block.Definition.Items) {
                for (int pltcnt = 0; pltcnt < plateEntity.JoinItemDefinition.Count; pltcnt++) {
                    // Rows with no match are skipped. With rows 0–2 in the first list and a second
                    // block of two items with Count 2 each, rows 0–2 are kept and row 3 is
                    // dropped.
                    var plateSplitSettings = plateSplitSettingsOfTButt.FirstOrDefault(x => x.PlateRowNumber == plateRowNumber)?.Split;
                    if (plateSplitSettings != null) {
                        ret.Add(new PlateAndSplitSettings(plateRowNumber, plateEntity, plateSplitSettings));
                    }
                    plateRowNumber++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a numbered split on the given plane; the offset is this.Frame's top or bottom
        /// plate height, depending on isTop.
        /// </summary>
        private SegmentSplitInfo GetSplitInfo(int plateRowNumber, bool isTop, WallJoinInfo connectionInfo, LanmeNo.Revit.FramingExtensions4D.Classes.Profile.FrameDatumPlane tButtProfilePlane) {

            SegmentSplitInfo ret = new SegmentSplitInfo() {
                SplitPlateType = SplitPlateTypes.OneWithNumber,
                SplitPlane = tButtProfilePlane,
                SplitOffset = isTop ? LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common.PlateFrameExtensionUtils.GetTop_Plate_h(this.Frame) : LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common.PlateFrameExtensionUtils.GetBottom_Plate_h(this.Frame),
            };
            // The settings record the T-joiner wall, the plate row and whether the split applies
            // to the top or the bottom, for the receiving frame's updater.
            ret.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo.Wall0.UniqueId);
            ret.Settings.Add(SettingsConstants.PlateRowNumber, plateRowNumber);
            ret.Settings.Add(isTop ? SettingsConstants.SplitTop : SettingsConstants.SplitBottom, true);
            return ret;

        }

        /// <summary>
        /// tFrame is the frame that would receive the splits. It must have T-butt splitting enabled
        /// and pass the top count-and-height check against tButFrame; null on either side gives
        /// false.
        /// </summary>
        private bool ValidateTop(TotalFrame tFrame, TotalFrame tButFrame) {
            return tFrame != null && tButFrame != null && TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(tFrame) && TopBottomExtender.ValidateForExtendingTopCountAndHeight(tFrame, tButFrame, 1) && IsConnectedFrameSplittable(tFrame);
        }
        /// <summary>
        /// Mirror of ValidateTop using the bottom count-and-height check.
        /// </summary>
        private bool ValidateBottom(TotalFrame tFrame, TotalFrame tButFrame) {
            return tFrame != null && tButFrame != null && TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(tFrame) && TopBottomExtender.ValidateForExtendingBottomCountAndHeight(tFrame, tButFrame, 1) && IsConnectedFrameSplittable(tFrame);
        }
    }
}
