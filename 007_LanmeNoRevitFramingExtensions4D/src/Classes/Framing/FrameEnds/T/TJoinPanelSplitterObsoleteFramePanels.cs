/*
 * Provides the T-join splitter the factory creates for frames without FramePanels.
 * ExtendToAndSplit runs the base sequence only while that flag is false. ExtendTop is replaced by
 * a version that finds the connecting frame through GetConnectingFrame and groups its checks in
 * ValidateTop. ExtendBottom is private in the base class, so the inherited bottom path runs
 * unchanged. Lookups and regeneration in the override use Doc rather than the connecting wall's
 * document.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using System;
using System.Linq;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public class TJoinPanelSplitterObsoleteFramePanels : TJoinPanelSplitterBase
{
    public TJoinPanelSplitterObsoleteFramePanels(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile, Document doc) : base(frame, connectionInfo, wallsProfile, doc)
    {
    }
    public override void ExtendToAndSplit()
    {
        try
        {
            // The factory already picks this class only when FramePanels is false; this guard
            // repeats the check, so a directly constructed instance does nothing for frames with
            // FramePanels set.
            if (!Frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
            {
                base.ExtendToAndSplit();
            }
        }
        catch { }
    }

    protected override void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint)
    {
        try
        {
            // Same entry conditions as the base ExtendTop: a joined connection, IsFJoin on Wall0's
            // join, a T-join on Wall1 and a passing top check on this frame.
            if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.Joined && connectionInfo.Wall0JoinType.IsFJoin() && connectionInfo.Wall1JoinType == WallJoinType.T && TopBottomExtender.ValidateForExtendingTop(Frame, 1))
            {
                var intersectingLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer, null).GetCurrentLayer();
                if (intersectingLayer != null)
                {
                    var connectingFrame = GetConnectingFrame(connectionInfo, intersectingLayer);
                    // A null connecting frame fails ValidateTop before any of its members is read,
                    // so no split happens.
                    if (ValidateTop(connectingFrame))
                    {
                        var splitSettings = new SegmentSplitInfo
                        {
                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                            SplitPlane = CurrentWallProfile.ProfilePlane,
                            SplitOffset = PlateFrameExtensionUtils.GetTop_Plate_h(Frame)
                        };
                        splitSettings.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                        splitSettings.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo.Wall0.UniqueId);
                        splitSettings.Settings.Add(SettingsConstants.SplitTop, true);
                        splitSettings.Settings.Add(SettingsConstants.SplitBottom, TopBottomExtender.ValidateForExtendingBottom(Frame, connectingFrame));
                        // Beams are fetched with Doc here, whereas the base version passes Wall1's
                        // document.
                        var topPlateBeams = GetBeamsForExtendingTop(Frame, Doc, out string lenghtenEndCurrent, coreEndPoint);

                        var relativeAngle = AngleUtils.GetMinAngle(connectionInfo.Wall0.GetLocationCurveCurve().GetVectorOfCurve(), HostObjectUtilities.GetHostObjectNormal(connectionInfo.Wall1));
                        // Same cosine scaling as the base class: a connecting top plate height of
                        // 0.2 at 45 degrees gives 0.2 / 0.707 ≈ 0.283.
                        double extendDistance = PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame) / Math.Cos(relativeAngle);
                        Action<Element> act = (x) => ParameterUtilsAc.SetParameterValue(x, lenghtenEndCurrent, extendDistance);
                        topPlateBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, lenghtenEndCurrent, extendDistance));

                        var frameUpdater = new FramingUpdater(connectionInfo.Wall1.Document, new FramingHost(connectionInfo.Wall1), intersectingLayer, connectingFrame.GetConfigurationType(), false);
                        frameUpdater.UpdateFrame(connectingFrame, false, splitSettings, false);

                        GlobalCache.CacheManager.Set("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + connectionInfo.Wall1.UniqueId, true);

                        // After the update the length is applied through act, the document is
                        // regenerated, and the value is applied again.
                        topPlateBeams.ForEach(x => act(x));

                        DocumentRefreshUtils.RegenerateDocument(Doc);

                        topPlateBeams.ForEach(x => act(x));
                    }
                }
            }
        }
        catch { }
    }
    /// <summary>
    /// Combines the checks the base class nests: the connecting frame is non-null, passes the top
    /// check alone and with this frame, lacks FramePanels, is splittable, and has at least one top
    /// plate segment. An empty segment list returns false here rather than throwing as Last() does.
    /// </summary>
    private bool ValidateTop(TotalFrame connectingFrame)
    {
        return connectingFrame != null && TopBottomExtender.ValidateForExtendingTop(connectingFrame, 1) &&
                !connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels &&
                TopBottomExtender.ValidateForExtendingTop(Frame, connectingFrame) && IsConnectedFrameSplittable(connectingFrame) &&
                connectingFrame.GetTopPlateSegments().Any();
    }
}
