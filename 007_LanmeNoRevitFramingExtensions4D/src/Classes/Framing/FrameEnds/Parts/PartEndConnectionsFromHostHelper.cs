/*
 * Works out the join type, end type, V-join data and connection angle for the left and right ends
 * of a frame on a wall part. It takes these from the walls the part comes from, and falls back to
 * split-line detection on the part when an end is not close to a host join. The constructor first
 * picks the start and end walls among the merged parent hosts. It then computes their core
 * connection info and reads the parent wall's width, which sets the distance limit for deciding
 * whether a frame end is near a host join.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts;

public class PartEndConnectionsFromHostHelper {
    private readonly WallFramingManager _frameManager;
    /// <summary>
    /// Stays 0 when the parent host is not a wall, because the failing read in the constructor is
    /// swallowed; the near-start and near-end checks then use a limit of 0.
    /// </summary>
    private readonly double _wallWidth;

    /// <summary>
    /// Core info of the first and last wall along the frame's left-to-right direction; both fields
    /// hold the same object when the part sits on a single wall.
    /// </summary>
    public readonly CoreConnectionInfo PartsParentWallCoreConnectionInfoStart;
    public readonly CoreConnectionInfo PartsParentWallCoreConnectionInfoEnd;

    public PartEndConnectionsFromHostHelper(WallFramingManager frameManager, double verticalStudB) {
        _frameManager = frameManager;
        GetPartStartEndWalls(out Wall partStartWall, out Wall partEndWall);
        // Both fields first take the start wall's info, and the end field is replaced below only
        // when the end wall differs. These calls are not wrapped in try, so a failure inside them
        // propagates out of the constructor.
        PartsParentWallCoreConnectionInfoStart = PartsParentWallCoreConnectionInfoEnd =
            WallCoreConnectionUtilities.GetWallCoreStartEndPoint(partStartWall,
                _frameManager.FrameHostProfile, _frameManager.Frame, verticalStudB, defaultFurringWidth: 0.1,
                bAllowSmallerFurringWidth: false, exceptionOnFailure: true);
        if (partStartWall.Id == partEndWall.Id) {
            PartsParentWallCoreConnectionInfoEnd = PartsParentWallCoreConnectionInfoStart;
        }
        else {
            PartsParentWallCoreConnectionInfoEnd =
                WallCoreConnectionUtilities.GetWallCoreStartEndPoint(partEndWall,
                    _frameManager.FrameHostProfile, _frameManager.Frame, verticalStudB, defaultFurringWidth: 0.1,
                    bAllowSmallerFurringWidth: false, exceptionOnFailure: true);
        }

        try {
            _wallWidth = (_frameManager.FrameHost.ParentHost as Wall).Width;
        }
        catch {
        }
    }

    private void GetPartStartEndWalls(out Wall partStartWall, out Wall partEndWall) {
        // Both walls start as the parent host, which covers unmerged parts and any failure below;
        // if the end ordering throws after the start one succeeded, only partEndWall keeps this
        // value.
        partStartWall = partEndWall = _frameManager.FrameHost.ParentHost as Wall;
        try {
            List<Wall> hostWalls =
                _frameManager.FrameHost.GetMergedParentHostsWithoutMain()
                    .Cast<Wall>()
                    .ToList();

            // The main parent host is added back so it is ranked together with the merged hosts;
            // Cast<Wall> throws if any merged host is not a wall, and that leaves the default
            // walls.
            if (hostWalls.Any()) {
                hostWalls.Add(_frameManager.FrameHost.ParentHost as Wall);
                var hostCenterLineMidPointPairs =
                    hostWalls
                        .Select(x => new {Wall = x, MidPoint = x.GetLocationCurveCurve().GetMiddlePointOfCurve()});
                // Walls are ranked by the midpoint of their location curve along the frame's
                // left-to-right direction: the first is the start wall and the last is the end
                // wall.
                partStartWall = hostCenterLineMidPointPairs
                    .OrderBy(x => x.MidPoint,
                        new XYZ_ByDirectionComparer(_frameManager.FrameHost.Fv.LeftToRight))
                    .FirstOrDefault()
                    ?.Wall;
                partEndWall = hostCenterLineMidPointPairs
                    .OrderBy(x => x.MidPoint,
                        new XYZ_ByDirectionComparer(_frameManager.FrameHost.Fv.LeftToRight))
                    .LastOrDefault()
                    ?.Wall;
            }
        }
        catch {
        }
    }

    public void AssignFrameEndJoinsFromParentHost(EndFrameSegment leftEnd,
        EndFrameSegment rightEnd,
        FamilySymbol framingSymbol,
        DefaultWallFrameInfo defaultFrameInfo) {
        // Any exception is swallowed, so values already assigned to an end are kept and the
        // remaining steps are skipped.
        try {
            bool bLeftEndIsConnected = false;
            bool bRightEndIsConnected = false;

            // The left end takes the host's start join only if its profile start point lies within
            // 1.5 wall widths of the core start; with a 0.2 width the limit is 0.3.
            if (IsPointNearTheStart(leftEnd.ProfileCurve.GetStartPoint())) {
                leftEnd.EndType =
                    defaultFrameInfo.GetFrameEndType(PartsParentWallCoreConnectionInfoStart.CoreStartInfo
                        .Wall0JoinType);
                leftEnd.JoinType = PartsParentWallCoreConnectionInfoStart.CoreStartInfo.Wall0JoinType;
                leftEnd.VJoinData = PartsParentWallCoreConnectionInfoStart.CoreStartInfo.GetVJoinData();
                bLeftEndIsConnected = true;
            }

            // The right end is also tested by its profile start point, here against the end wall's
            // core end.
            if (IsPointNearTheEnd(rightEnd.ProfileCurve.GetStartPoint())) {
                rightEnd.EndType =
                    defaultFrameInfo.GetFrameEndType(PartsParentWallCoreConnectionInfoEnd.CoreEndInfo
                        .Wall0JoinType);
                rightEnd.JoinType = PartsParentWallCoreConnectionInfoEnd.CoreEndInfo.Wall0JoinType;
                rightEnd.VJoinData = PartsParentWallCoreConnectionInfoEnd.CoreEndInfo.GetVJoinData();
                bRightEndIsConnected = true;
            }

            // Angles are copied whether or not the end was found to be connected.
            leftEnd.AngleBetweenConnectingWalls = PartsParentWallCoreConnectionInfoStart.CoreStartInfo.AngleBetweenWalls;
            rightEnd.AngleBetweenConnectingWalls = PartsParentWallCoreConnectionInfoEnd.CoreEndInfo.AngleBetweenWalls;

            // Split-line detection on the part runs only when at least one end found no host join.
            // A result of WallJoinType.ALL means no join was detected for that side, and that end
            // is then left unchanged.
            if (!(bLeftEndIsConnected && bRightEndIsConnected)) {
                PartEndConnectionBySplitLineResults
                    partEndConnectionBySplitLineResults =
                        new PartEndConnectionsDetection(_frameManager.FrameHost.DirectFrameHost as Part,
                                _frameManager)
                            .GetJoinTypes();
                if (!bLeftEndIsConnected && partEndConnectionBySplitLineResults.StartJoinType !=
                    WallJoinType.ALL) {
                    leftEnd.EndType = FrameEndType._CustomJoin;
                    leftEnd.JoinType = partEndConnectionBySplitLineResults.StartJoinType;
                }

                if (!bRightEndIsConnected && partEndConnectionBySplitLineResults.EndJoinType !=
                    WallJoinType.ALL) {
                    rightEnd.EndType = FrameEndType._CustomJoin;
                    rightEnd.JoinType = partEndConnectionBySplitLineResults.EndJoinType;
                }
            }
        }
        catch {
        }
    }

    /// <summary>
    /// Distance is measured by GetDistance using the frame's left-to-right vector; any failure
    /// returns false, so the end counts as not connected.
    /// </summary>
    public bool IsPointNearTheStart(XYZ point) {
        try {
            return point.GetDistance(PartsParentWallCoreConnectionInfoStart.CoreStart,
                    _frameManager.FramesVectors.LeftToRight) <
                   _wallWidth * 1.5;
        }
        catch {
        }

        return false;
    }

    public bool IsPointNearTheEnd(XYZ point) {
        try {
            return point.GetDistance(PartsParentWallCoreConnectionInfoEnd.CoreEnd,
                    _frameManager.FramesVectors.LeftToRight) <
                   _wallWidth * 1.5;
        }
        catch {
        }

        return false;
    }
}
