/*
 * Extends the top and bottom plates of one wall layer's frame into a wall it meets at a T
 * connection, and splits the plates of the matching layer in that other wall at the joint.
 * ExtendToAndSplit checks both core ends. It runs ExtendTop for each end joined at 90 degrees
 * first, and then ExtendBottom for each of those ends. Each extension finds the other wall's frame
 * in the same layer and validates both frames. It then lengthens this frame's plate beams by a
 * value derived from the other frame's plate height, and runs a FramingUpdater on the other frame
 * with split settings placed at this wall's profile plane. All state comes from the four
 * properties set in the constructor, and most methods swallow their own exceptions.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
public class TJoinPanelSplitterBase
{
    /// <summary>
    /// Frame of the current wall layer; its plate beams are the ones lengthened, and its plate
    /// heights set the split offset.
    /// </summary>
    protected TotalFrame Frame { get; set; }
    protected CoreConnectionInfo ConnectionInfo { get; set; }
    /// <summary>
    /// Supplies the layer looked up in the connecting wall and the plane at which that wall's
    /// plates are split.
    /// </summary>
    protected HostObjectProfileInLayer CurrentWallProfile { get; set; }
    /// <summary>
    /// Used by GetConnectingFrame and by overrides; the base ExtendTop and ExtendBottom use the
    /// connecting wall's own document instead.
    /// </summary>
    protected Document Doc { get; set; }
    public TJoinPanelSplitterBase(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile, Document doc)
    {
        Frame = frame;
        ConnectionInfo = connectionInfo;
        CurrentWallProfile = wallsProfile;
        Doc = doc;
    }
    /// <summary>
    /// All top extensions run before any bottom extension. An exception outside the called methods,
    /// such as one from reading ConnectionInfo, silently skips the remaining steps.
    /// </summary>
    public virtual void ExtendToAndSplit()
    {
        try
        {
            if (ConnectionInfo.IsCoreStart90DegreeConnection)
            {
                ExtendTop(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
            }
            if (ConnectionInfo.IsCoreEnd90DegreeConnection)
            {
                ExtendTop(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
            }
            if (ConnectionInfo.IsCoreStart90DegreeConnection)
            {
                ExtendBottom(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
            }
            if (ConnectionInfo.IsCoreEnd90DegreeConnection)
            {
                ExtendBottom(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
            }
        }
        catch { }
    }

    protected virtual void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint)
    {
        try
        {
            // Proceeds only for a joined connection where Wall0's join type passes IsFJoin and
            // Wall1's is T, and only when the current frame passes the top extension check.
            if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.Joined && connectionInfo.Wall0JoinType.IsFJoin() && connectionInfo.Wall1JoinType == WallJoinType.T && TopBottomExtender.ValidateForExtendingTop(Frame, 1))
            {
                var intersectingLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer, null).GetCurrentLayer();
                if (intersectingLayer != null)
                {
                    var doc = connectionInfo.Wall1.Document;
                    // Picks, among Wall1's frames, the one whose layer equals the resolved layer;
                    // null if Wall1 has no frames or none match.
                    var connectingFrame = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo.Wall1)?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));
                    if (connectingFrame != null && TopBottomExtender.ValidateForExtendingTop(connectingFrame, 1))
                    {
                        // Connecting frames with FramePanels set are skipped, and the two frames
                        // must also pass the top check as a pair.
                        if (!connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels && TopBottomExtender.ValidateForExtendingTop(Frame, connectingFrame))
                        {
                            if (IsConnectedFrameSplittable(connectingFrame))
                            {
                                // Last throws on an empty segment list; the surrounding catch then
                                // ends the method before either frame is changed.
                                if (connectingFrame.GetTopPlateSegments().Last() != null)
                                {
                                    // The split lies on this wall's profile plane, offset by this
                                    // frame's top plate height, on plate row 0. Wall0's UniqueId
                                    // marks the T joiner. Bottom plates are split as well when the
                                    // pair also passes the bottom check.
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
                                    // Returns the current frame's top plate beams and, through
                                    // lenghtenEndCurrent, the parameter name used to lengthen the
                                    // end at coreEndPoint; on failure both come back empty.
                                    var topPlateBeams = GetBeamsForExtendingTop(Frame, doc, out string lenghtenEndCurrent, coreEndPoint);

                                    var relativeAngle = AngleUtils.GetMinAngle(connectionInfo.Wall0.GetLocationCurveCurve().GetVectorOfCurve(), HostObjectUtilities.GetHostObjectNormal(connectionInfo.Wall1));
                                    // Dividing by the cosine stretches the extension along Wall0
                                    // so it spans the other frame's plate height measured along
                                    // Wall1's normal: a height of 0.15 at angle 0 gives 0.15, and
                                    // at 60 degrees it gives 0.15 / 0.5 = 0.3.
                                    double extendDistance = PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame) / Math.Cos(relativeAngle);
                                    Action<Element> act = (x) => ParameterUtilsAc.SetParameterValue(x, lenghtenEndCurrent, extendDistance);
                                    // The length is written here before the connecting frame is
                                    // updated, then written again through act before and after
                                    // regeneration.
                                    topPlateBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, lenghtenEndCurrent, extendDistance));

                                    var frameUpdater = new FramingUpdater(connectionInfo.Wall1.Document, new FramingHost(connectionInfo.Wall1), intersectingLayer, connectingFrame.GetConfigurationType(), false);
                                    // Rebuilds the connecting frame with the split settings so its
                                    // plates are cut at this wall's plane.
                                    frameUpdater.UpdateFrame(connectingFrame, false, splitSettings, false);

                                    // Sets a true flag in the global cache under a key built from
                                    // the connecting wall's UniqueId.
                                    GlobalCache.CacheManager.Set("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + connectionInfo.Wall1.UniqueId, true);

                                    topPlateBeams.ForEach(x => act(x));

                                    DocumentRefreshUtils.RegenerateDocument(topPlateBeams[0].Document);

                                    topPlateBeams.ForEach(x => act(x));
                                }
                            }
                        }
                    }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Returns false only when either of the first two side segments has a V-join. A null frame,
    /// null SideSegments, or an exception such as one caused by fewer than two side segments all
    /// yield true.
    /// </summary>
    protected bool IsConnectedFrameSplittable(TotalFrame connectingFrame)
    {
        try
        {
            if (connectingFrame?.SideSegments != null)
            {
                if (!connectingFrame.SideSegments[0].JoinType.IsVJoin() && !connectingFrame.SideSegments[1].JoinType.IsVJoin())
                    return true;
                else
                    return false;
            }
        }
        catch { }
        return true;
    }
    /// <summary>
    /// Mirrors ExtendTop for the bottom plates, using check value 2 and bottom plate heights but
    /// without a top segment check. The length is written once before the update and once after
    /// regeneration. Because this method is private, derived classes always run this version
    /// through the base ExtendToAndSplit.
    /// </summary>
    private void ExtendBottom(WallJoinInfo connectionInfo, XYZ coreEndPoint)
    {
        try
        {
            if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.Joined && connectionInfo.Wall0JoinType.IsFJoin() && connectionInfo.Wall1JoinType == WallJoinType.T && TopBottomExtender.ValidateForExtendingBottom(Frame, 2))
            {
                var intersectingLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer, null).GetCurrentLayer();
                if (intersectingLayer != null)
                {
                    var doc = connectionInfo.Wall1.Document;
                    var connectingFrame = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo.Wall1)?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));
                    if (connectingFrame != null && TopBottomExtender.ValidateForExtendingBottom(connectingFrame, 2) && !connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels && TopBottomExtender.ValidateForExtendingBottom(Frame, connectingFrame))
                    {
                        if (IsConnectedFrameSplittable(connectingFrame))
                        {
                            var splitSettings = new SegmentSplitInfo
                            {
                                SplitPlateType = SplitPlateTypes.OneWithNumber,
                                SplitPlane = CurrentWallProfile.ProfilePlane,
                                SplitOffset = PlateFrameExtensionUtils.GetBottom_Plate_h(Frame)
                            };
                            splitSettings.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                            splitSettings.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo.Wall0.UniqueId);
                            // Top plates are split as well when the pair also passes the top
                            // check.
                            splitSettings.Settings.Add(SettingsConstants.SplitTop, TopBottomExtender.ValidateForExtendingTop(Frame, connectingFrame));
                            splitSettings.Settings.Add(SettingsConstants.SplitBottom, true);
                            var bottomPlateBeams = GetBeamsForExtendingBottom(Frame, doc, out string lenghtenEndCurrent, coreEndPoint);

                            var relativeAngle = AngleUtils.GetMinAngle(connectionInfo.Wall0.GetLocationCurveCurve().GetVectorOfCurve(), HostObjectUtilities.GetHostObjectNormal(connectionInfo.Wall1));
                            double extendDistance = PlateFrameExtensionUtils.GetBottom_Plate_h(connectingFrame) / Math.Cos(relativeAngle);
                            Action<Element> act = (x) => ParameterUtilsAc.SetParameterValue(x, lenghtenEndCurrent, extendDistance);

                            bottomPlateBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, lenghtenEndCurrent, extendDistance));

                            var frameUpdater = new FramingUpdater(connectionInfo.Wall1.Document, new FramingHost(connectionInfo.Wall1), intersectingLayer, connectingFrame.GetConfigurationType(), false);
                            frameUpdater.UpdateFrame(connectingFrame, false, splitSettings, false);

                            GlobalCache.CacheManager.Set("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + connectionInfo.Wall1.UniqueId, true);
                            DocumentRefreshUtils.RegenerateDocument(bottomPlateBeams[0].Document);

                            bottomPlateBeams.ForEach(x => act(x));
                        }
                    }
                }
            }
        }
        catch { }
    }
    /// <summary>
    /// Takes the beam list of the first result TopBottomExtender returns. If that call throws, an
    /// empty list and an empty parameter name are returned instead.
    /// </summary>
    protected List<FamilyInstance> GetBeamsForExtendingTop(TotalFrame currentFrame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
    {
        try
        {
            return TopBottomExtender.GetBeamsForExtendingTop(currentFrame, doc, out lengthenEnd, coreEndPoint).FirstOrDefault().Item2;
        }
        catch { }
        lengthenEnd = string.Empty;
        return new List<FamilyInstance>();
    }

    /// <summary>
    /// Same as GetBeamsForExtendingTop, for bottom plates.
    /// </summary>
    protected List<FamilyInstance> GetBeamsForExtendingBottom(TotalFrame currentFrame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
    {

        try
        {
            return TopBottomExtender.GetBeamsForExtendingBottom(currentFrame, doc, out lengthenEnd, coreEndPoint).FirstOrDefault().Item2;
        }
        catch { }
        lengthenEnd = string.Empty;
        return new List<FamilyInstance>();


    }

    /// <summary>
    /// Finds Wall1's frame whose layer matches intersectingLayer, compared in Doc; returns null
    /// when Wall1 has no frames or none match.
    /// </summary>
    protected TotalFrame GetConnectingFrame(WallJoinInfo connectionInfo, CompoundStructureLayerInfo intersectingLayer)
    {
        return TotalFrameUtils.GetTotalFramesFromElement(connectionInfo.Wall1)?.Find(x => LayerComparer.IsEqual(Doc, x.LayerInfo, intersectingLayer));

    }
}
