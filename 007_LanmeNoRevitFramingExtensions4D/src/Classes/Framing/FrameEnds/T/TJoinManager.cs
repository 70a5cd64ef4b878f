/*
 * Finds the walls that form T-joins with the framed wall host, builds one TJoinInfo per
 * connection, or per member wall of a cross join, and hands each group to TJoinUpdater to create
 * or update the framing. The static path runs FrameTTypeJoins, then GetNeededTTypeJoins, then
 * CalulcateTJoinsData for each connecting wall. An instance keeps the frame's list of TJoinInfo
 * objects and gathers beams from their center segments. Exceptions are swallowed throughout, so
 * failures surface only as empty lists, null results or a false return.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public partial class TJoinManager
    {
        #region Private Fields

        /// <summary>
        /// Starts null; Add creates it on first use and both beam getters treat null as having no
        /// joins.
        /// </summary>
        private List<TJoinInfo> _tJoins;

        #endregion Private Fields

        #region Public Constructors

        public TJoinManager() { }

        #endregion Public Constructors

        #region Public Properties

        public List<TJoinInfo> TJoins
        {
            get { return _tJoins; }
            set { _tJoins = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns true only when the user cancels the progress bar. It returns false on completion
        /// and on any exception, and an exception also skips the remaining connections. Null
        /// results from CalulcateTJoinsData are still added to the group.
        /// </summary>
        public static bool FrameTTypeJoins(Document doc, TotalFrame frame, FramingHost frameHost, List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile, List<SegmentSplitInfo> gapsInLayerAndSplits, WallFramingManager framingManager)
        {
            try
            {
                List<WallAndInteger> wallAndIntegers = GetNeededTTypeJoins(doc, frameHost, framingManager.FramingSymbols.VerticalStudSymbol.B, currentWallProfile, frame);
                foreach (WallAndInteger wai in wallAndIntegers)
                {
                    List<Tuple<TJoinInfo, SegmentSplitInfo>> joins = new List<Tuple<TJoinInfo, SegmentSplitInfo>>();
                    if (wai.IsCrossJoin)
                    {
                        // Every member wall of a cross join gets its own TJoinInfo, and the whole
                        // group goes to the updater in one call.
                        foreach (TJoinCrossMember cj in wai.CrossJoins)
                        {
                            Tuple<TJoinInfo, SegmentSplitInfo> tileAndSplit = CalulcateTJoinsData(frameHost, frame, cj.Info.Wall, cj.Info, currentWallProfile, gapsInLayerAndSplits, framingManager);
                            joins.Add(tileAndSplit);
                        }
                    }
                    else
                    {
                        Tuple<TJoinInfo, SegmentSplitInfo> tileAndSplit = CalulcateTJoinsData(frameHost, frame, wai.Wall, wai, currentWallProfile, gapsInLayerAndSplits, framingManager);
                        joins.Add(tileAndSplit);
                    }
                    TJoinUpdater.CreateUpdateTJoin(frameHost, doc, frame, joins, frameHost.ParentHost.Level(), openingBoxes, currentWallProfile);
                    // Cancellation is checked only after a connection's update has finished, so
                    // the current join is always completed first.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) { return true; }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// A parent host that isn't a Wall yields an empty list. When the direct host is a Part,
        /// connections are filtered by geometry before cross joins are combined.
        /// </summary>
        public static List<WallAndInteger> GetNeededTTypeJoins(Document doc, FramingHost frameHost, double verticalStudB, HostObjectProfileInLayer currentWallProfile, TotalFrame totalWallFrame)
        {
            List<WallAndInteger> wallAndIntegers = new List<WallAndInteger>();
            if (frameHost.ParentHost is Wall)
            {
                wallAndIntegers = frameHost.GetTTypeConnectionsFromWall(verticalStudB);
                if (frameHost.DirectFrameHost is Part)
                {
                    try
                    {
                        // The loop runs backward so RemoveAt doesn't shift entries that haven't
                        // been checked yet.
                        for (int i = wallAndIntegers.Count - 1; i >= 0; i--)
                        {
                            var wai = wallAndIntegers[i];
                            var layer = wai.Wall0.GetCoreLayer(false, false);
                            var leftWallEnd = totalWallFrame.GetLeftEndFrameSegment().ProfileCurve.GetStartPoint();
                            var rightWallEnd = totalWallFrame.GetRightEndFrameSegment().ProfileCurve.GetStartPoint();
                            // The plane runs through the start of the connecting wall's core-layer
                            // center curve, with the host normal as its normal. Each frame end is
                            // projected onto it, and a vector is taken from the end to its
                            // projection.
                            var wallPlane = PlaneUtils.NewPlane(wai.Wall0.GetHostObjectNormal(), layer.CenterCurve.GetEndPoint(0));
                            var wallEndPrrojectionLeft = wallPlane.PointProjectionOnPlane(leftWallEnd);
                            var wallEndPrrojectionRight = wallPlane.PointProjectionOnPlane(rightWallEnd);
                            var planeToleftVector = leftWallEnd.GetVector(wallEndPrrojectionLeft);
                            var planeToRightVector = rightWallEnd.GetVector(wallEndPrrojectionRight);

                            //Left frame to right frame vector
                            var frameVectorOrt = frameHost.Fv.LeftToRight;

                            // The connection is kept only when the left end's vector matches
                            // LeftToRight and the right end's vector matches its opposite, which
                            // means the plane lies between the two frame ends.
                            if (!(planeToleftVector.IsVectorsEqual(frameVectorOrt) && planeToRightVector.IsVectorsEqual(frameVectorOrt.Negate())))
                            {
                                wallAndIntegers.RemoveAt(i);//we need omitt this wall connection, the radian between directions of function wall connection and main wall connection is wrong
                            }
                        }
                    }
                    catch { }
                }
                // Combining runs after filtering, so removed connections never take part in a
                // cross join.
                wallAndIntegers = wallAndIntegers.CombineCrossTTypeJoins();
            }
            return wallAndIntegers;
        }

        /// <summary>
        /// An existing GapInLayer split for this connecting wall takes precedence: its frame plane
        /// is used and the split is returned as the tuple's second item. Otherwise the plane comes
        /// from the core layer, but only if AllowTJoin permits it; at that point the gap list
        /// passed to AllowTJoin is always empty. With no plane, or on any exception, the method
        /// returns null.
        /// </summary>
        public static Tuple<TJoinInfo, SegmentSplitInfo> CalulcateTJoinsData(FramingHost framingHost, TotalFrame frame, Wall connectingWall, WallAndInteger wai, HostObjectProfileInLayer currentWallProfile, List<SegmentSplitInfo> gapsInLayerAndSplits, WallFramingManager framingManager)
        {
            try
            {
                Plane wallPlane = null;
                // Layer split (gap) should be before wall split, because wall is the last split in hyerarchy
                // We need pass this split information to tConnection object to handle UnPin this element
                SegmentSplitInfo export = null;
                var layGaps = gapsInLayerAndSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer && x.GetSetting(SettingsConstants.TJoinnerUID) == connectingWall.UniqueId);
                if (layGaps.Count > 0)
                {
                    export = layGaps[0];
                    wallPlane = export.SplitPlane.FramePlane;
                }
                else if (frame.AllowTJoin(layGaps, wai, framingManager))
                {
                    var coreLayer = connectingWall.GetCoreLayer(false, false);
                    wallPlane = PlaneUtils.NewPlane(connectingWall.GetHostObjectNormal(), coreLayer.CenterCurve.GetEndPoint(0));
                }
                if (wallPlane != null)
                {
                    TJoinInfo tJoinInfo = frame.AddTJoin(framingHost, connectingWall, wai, currentWallProfile, gapsInLayerAndSplits);
                    // The configuration is picked for the connecting wall and replaces the one
                    // AddTJoin produced.
                    tJoinInfo.ConnectionConfig = frame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfiguration.PickTConfig(connectingWall);
                    return new Tuple<TJoinInfo, SegmentSplitInfo>(tJoinInfo, export);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns a list of traditional beams
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if (_tJoins != null)
                {
                    foreach (TJoinInfo joinInfo in _tJoins)
                    {
                        if (joinInfo.CenterSegment != null && joinInfo.CenterSegment.ProfileCurve != null && joinInfo.CenterSegment.ProfileCurve.FramingBeamsMngr != null)
                        {
                            try
                            {
                                beams.AddRange(joinInfo.CenterSegment.GetAllBeams(doc));
                            }
                            catch { }
                        }
                    }
                }
            }
            catch
            {
            }
            return beams;
        }

        /// <summary>
        /// Keeps beams whose FacingOrientation is parallel to frameBottomToTopDir in either sense.
        /// Unlike GetAllBeams, an exception in one join ends the loop and returns the beams
        /// gathered so far.
        /// </summary>
        public List<FamilyInstance> GetAllHorizontalBeams(Document doc, XYZ frameBottomToTopDir)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if (_tJoins != null)
                {
                    foreach (TJoinInfo joinInfo in _tJoins)
                    {
                        if (joinInfo.CenterSegment != null && joinInfo.CenterSegment.ProfileCurve != null && joinInfo.CenterSegment.ProfileCurve.FramingBeamsMngr != null)
                        {
                            beams.AddRange
                            (
                                joinInfo.CenterSegment.GetAllBeams(doc)
                                .Where(x => x.FacingOrientation
                                .IsVectorsEqualAnySide(frameBottomToTopDir))
                                .ToList()
                            );
                        }
                    }
                }
            }
            catch { }
            return beams;
        }

        /// <summary>
        /// A null joinInfo is still appended to the list; only the split update is skipped for it.
        /// </summary>
        public void Add(TJoinInfo joinInfo, List<SegmentSplitInfo> neededTJoinSplits)
        {
            if (TJoins == null) { TJoins = new List<TJoinInfo>(); }
            TJoins.Add(joinInfo);
            joinInfo?.UpdateTSplit(neededTJoinSplits);

        }

        #endregion Public Methods
    }
}
