using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public class FrameEndsCalculator
    {
        private readonly WallFramingManager _frameManager;

        public FrameEndsCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public List<EndFrameSegment> GetFrameHostSideSegments(bool isShortUpdate = false)
        {
            // This is a bit more complex because the shortUpdate has only a frame object and not a frameManager with all the frame host data/model from geometry like face-wall models etc. extracted
            if(isShortUpdate)
            {
                //The configuration (studs and joins) of a updatingHost will be the same as tha orig host (because it only moved). So only the profile and frame directions (left/right etc.) can have changed
                //So we can use the old configuration
                return GetFrameHostSideSegments(ConnectsToTopBottomProfileHelper.GetFromFrame(_frameManager.Frame), _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, _frameManager.Frame.GetDefaultFrameInfo().DefaultWallFrame);
            }

            return GetFrameHostSideSegments(ConnectsToTopBottomProfileHelper.GetFromNeededFrameManager(_frameManager), _frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                _frameManager.Frame.GetDefaultFrameInfo().DefaultWallFrame);
        }

        public List<EndFrameSegment> GetFrameHostSideSegments(ConnectsToTopBottomProfileHelper helper, FamilySymbol framingSymbol, DefaultWallFrameInfo defaultFrameInfo)
        {
            XYZ sortDirection = _frameManager.FramesVectors.BottomToTop;
            List<EndFrameSegment> output = new List<EndFrameSegment>();

            EndFrameSegment leftSegment;
            EndFrameSegment rightSegment;
            var fnewParentWallModel = _frameManager.FrameHostProfileCurveModel.LeftSideCurves;
            var fnewParentWallModelRight = _frameManager.FrameHostProfileCurveModel.RightSideCurves;

            var doc = _frameManager.FrameHost.Document;

            if (_frameManager.FrameHost.DirectFrameHost is Wall)
            {
                //This is a simple wall split in two or more frame segments
                var fullWall = _frameManager.FrameHost.ParentHost as Wall;
                CoreConnectionInfo coreConnectionInfo = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(fullWall, _frameManager.FrameHostProfile, _frameManager.Frame, framingSymbol.GetB(),
                                        systemTolerance: 0.1,
                                        allowToExtendCoreLeft: false,
                                        allowToExtendCoreRight: true);

                var intPro = _frameManager.FrameHostProfile.Profile;
                XYZ orthoDirLeft = _frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                XYZ orthoDirRight = _frameManager.Frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();

                IntersectManager intManager = new IntersectManager(intPro, _frameManager.DatumPlane);

                var p0 = coreConnectionInfo.CoreStart;
                var p1 = coreConnectionInfo.CoreEnd;

                var distLeft = GetSideFamilySymbolOffset(FrameSide.Left);

                var pOrg = _frameManager.DatumPlane.OffsetPointOnLayerSurface(p0, orthoDirLeft, distLeft, pushOnPlane: true);
                var lFirst = LineUtils.NewLineUnbound(pOrg, XYZ.BasisZ);

                //Without an offset the line will intersect exactly the end of the wall profile. Because of Troubles with Rounding and Positions it will be close but not exact, opposite to expectations.
                //Therefore we must go with an offset that ensures that at this side always a connection is found.
                var lengtheningDist = distLeft + 1;

                var intL = GetIntersections(intManager, lFirst, sortDirection, doc, lengtheningDist);
                if (intL.Count < 2)
                {
                    //we should probably just correct it. Happens by small inaccuracies. We just accept left correction (so the first start up will be wrong, but self corrected by similiar wall part updates)
                    p0 = TotalFrameUtils.GetStartPoint(_frameManager.FrameHost.ParentHost as Wall, _frameManager.DatumPlane);
                    p1 = TotalFrameUtils.GetEndPoint(_frameManager.FrameHost.ParentHost as Wall, _frameManager.DatumPlane);
                    p0 = intPro.GetClosestPoint(p0, true);
                    p1 = intPro.GetClosestPoint(p1, true);
                    pOrg = _frameManager.DatumPlane.OffsetPointOnLayerSurface(p0, orthoDirLeft, distLeft, pushOnPlane: true);
                    lFirst = LineUtils.NewLineUnbound(pOrg, XYZ.BasisZ);
                    intL = GetIntersections(intManager, lFirst, sortDirection, doc, lengtheningDist);
                }
                var distRight = GetSideFamilySymbolOffset(FrameSide.Right);

                var pSecond = _frameManager.DatumPlane.OffsetPointOnLayerSurface(p1, orthoDirRight, distRight, pushOnPlane: true);
                var rSecond = LineUtils.NewLineUnbound(pSecond, XYZ.BasisZ);
                var intR = GetIntersections(intManager, rSecond, sortDirection, doc, distRight + 1);
                if (intR.Count < 2)
                {
                    //we should probably just correct it. Happens by small inaccuracies. We just accept left correction too (should normally be correct)
                    p0 = TotalFrameUtils.GetStartPoint(_frameManager.FrameHost.ParentHost as Wall, _frameManager.DatumPlane);
                    p1 = TotalFrameUtils.GetEndPoint(_frameManager.FrameHost.ParentHost as Wall, _frameManager.DatumPlane);
                    p1 = intPro.GetClosestPoint(p1, true);
                    rSecond = LineUtils.NewLineUnbound(_frameManager.DatumPlane.OffsetPointOnLayerSurface(p1, orthoDirRight, distRight, pushOnPlane: true), XYZ.BasisZ);
                    intR = GetIntersections(intManager, rSecond, sortDirection, doc, distRight + 1);
                }

                intL = intL.OrderBy(x => x.Z).ToList();
                intR = intR.OrderBy(x => x.Z).ToList();

                XYZ pSL0 = coreConnectionInfo.CoreStart;
                XYZ pSL1 = coreConnectionInfo.CoreEnd;

                //We select x and y from the orig start end points and z from the last/first profile intersection. We correct the frame only in Z direction. 
                var firstLine = intL.Count > 0 ? LineUtils.NewLineBound(pSL0.GetXYZWithZ(intL.First().Z), pSL0.GetXYZWithZ(intL.Last().Z)) : null;
                var lastLine = intR.Count > 0 ? LineUtils.NewLineBound(pSL1.GetXYZWithZ(intR.First().Z), pSL1.GetXYZWithZ(intR.Last().Z)) : null;

                if (firstLine == null && fnewParentWallModel.Count == 0)
                {
                    //there is no intersection at left side. Means there is only one segment in whole. Just take length (left-right is here in original frame coordinates)
                    firstLine = LineUtils.GetLineOfMinimalLength(doc, coreConnectionInfo.CoreStart, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }
                if (lastLine == null && fnewParentWallModelRight.Count == 0)
                {
                    //there is no intersection at right side. Means there is only one segment in whole. Just take length (left-right is here in original frame coordinates)
                    lastLine = LineUtils.GetLineOfMinimalLength(doc, coreConnectionInfo.CoreEnd, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                firstLine = _frameManager.DatumPlane.PushCurveOnPlane(firstLine) as Line;
                lastLine = _frameManager.DatumPlane.PushCurveOnPlane(lastLine) as Line;
                leftSegment = new EndFrameSegment(firstLine, 0, FrameSide.Left, defaultFrameInfo.GetFrameEndType(coreConnectionInfo.CoreStartInfo.Wall0JoinType), coreConnectionInfo.CoreStartInfo.Wall0JoinType, coreConnectionInfo.CoreStartInfo.GetVJoinData());
                rightSegment = new EndFrameSegment(lastLine, 0, FrameSide.Right, defaultFrameInfo.GetFrameEndType(coreConnectionInfo.CoreEndInfo.Wall0JoinType), coreConnectionInfo.CoreEndInfo.Wall0JoinType, coreConnectionInfo.CoreEndInfo.GetVJoinData());
                if (intL.Count > 0)
                {
                    leftSegment.TopUID = helper.GetConnectedTopSegmentUid(intL.Last());
                    leftSegment.BottomUID = helper.GetConnectedBottomSegmentUid(intL.First());
                }
                if (intR.Count > 0)
                {
                    rightSegment.TopUID = helper.GetConnectedTopSegmentUid(intR.Last());
                    rightSegment.BottomUID = helper.GetConnectedBottomSegmentUid(intR.First());
                }
                leftSegment.AngleBetweenConnectingWalls = coreConnectionInfo.CoreStartInfo.AngleBetweenWalls;
                rightSegment.AngleBetweenConnectingWalls = coreConnectionInfo.CoreEndInfo.AngleBetweenWalls;

                leftSegment.InitConnectionConfig(_frameManager.Frame.GetDefaultFrameInfo().DefaultWallFrame, coreConnectionInfo.CoreStartInfo.Wall1);
                rightSegment.InitConnectionConfig(_frameManager.Frame.GetDefaultFrameInfo().DefaultWallFrame, coreConnectionInfo.CoreEndInfo.Wall1);

                output.Add(leftSegment);
                output.Add(rightSegment);
            }
            else
            {

                //This is a part. Could be complex.
                var distLeft = GetSideFamilySymbolOffset(FrameSide.Left);
                var distRight = GetSideFamilySymbolOffset(FrameSide.Right);
                IntersectManager intManager = new IntersectManager(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane);

                XYZ orthoDirLeft = (_frameManager.FramesVectors).LeftToRight;

                //With an offset the line will intersect exactly the end of the wall profile. Because of Troubles with Rounding and Positions it will be close but not exact, opposite to expectations.
                //Therefore we must first create a line then lengthing it in direction so an intersection will find a point. We use the same distance as the family offset use.

                var isParting = _frameManager.FrameHost.DirectFrameHost is Part && _frameManager.FrameHost.ParentHost is Wall;
                PartEndConnectionsFromHostHelper partEndConnectionsFromHostHelper = null;
                if (isParting)
                {
                    var frameThickness = framingSymbol.GetB();
                    partEndConnectionsFromHostHelper = new PartEndConnectionsFromHostHelper(_frameManager, frameThickness);
                }

                Line leftLine = null;
                var sourceProfile = _frameManager.FrameHostProfile.Profile.ToList();
                if (fnewParentWallModel.Any())
                {
                    leftLine = LineUtils.MoveLine(fnewParentWallModel.First() as Line, orthoDirLeft * distLeft);
                    if(partEndConnectionsFromHostHelper?.IsPointNearTheStart(fnewParentWallModel.First().GetEndPoint(0)) == true)
                    {
                        if (partEndConnectionsFromHostHelper?.PartsParentWallCoreConnectionInfoStart is CoreConnectionInfo coreInfo)
                        {
                            if (partEndConnectionsFromHostHelper.PartsParentWallCoreConnectionInfoStart.CoreStartInfo.Wall0JoinType.IsVJoin())
                            {
                                leftLine = LineUtils.NewLineBound(partEndConnectionsFromHostHelper.PartsParentWallCoreConnectionInfoStart.CoreStart, partEndConnectionsFromHostHelper.PartsParentWallCoreConnectionInfoStart.CoreStart + _frameManager.FramesVectors.BottomToTop * 2);
                            }
                        }
                    }
                }
                else
                {
                    leftLine = LineUtils.NewLineUnbound(sourceProfile.GetPointsOfCurves().OrderBy(x => x, new XYZ_ByDirectionComparer(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight)).FirstOrDefault(), _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                orthoDirLeft = (_frameManager.FramesVectors).LeftToRight.Negate();
                Line rightLine = null;
                if (fnewParentWallModelRight.Any())
                {
                    rightLine = LineUtils.MoveLine(fnewParentWallModelRight.First() as Line, orthoDirLeft * distRight);
                    if (partEndConnectionsFromHostHelper?.IsPointNearTheEnd(fnewParentWallModelRight.First().GetEndPoint(0)) == true)
                    {
                        if (partEndConnectionsFromHostHelper?.PartsParentWallCoreConnectionInfoEnd is CoreConnectionInfo coreInfo)
                        {
                            if (partEndConnectionsFromHostHelper.PartsParentWallCoreConnectionInfoEnd.CoreEndInfo.Wall0JoinType.IsVJoin())
                            {
                                rightLine = LineUtils.NewLineBound(partEndConnectionsFromHostHelper.PartsParentWallCoreConnectionInfoEnd.CoreEnd, partEndConnectionsFromHostHelper.PartsParentWallCoreConnectionInfoEnd.CoreEnd + _frameManager.FramesVectors.BottomToTop * 2);
                            }
                        }
                    }
                }
                else
                {
                    rightLine = LineUtils.NewLineUnbound(sourceProfile.GetPointsOfCurves().OrderBy(x => x, new XYZ_ByDirectionComparer(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())).FirstOrDefault(), _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }

                leftLine.MakeUnbound();
                rightLine.MakeUnbound();

                var ltarget = GetIntersections(intManager, leftLine, sortDirection, doc);
                var rtarget = GetIntersections(intManager, rightLine, sortDirection, doc);

                var sortcomparer = new XYZ_ByDirectionComparer(_frameManager.FramesVectors?.BottomToTop != null ? _frameManager.FramesVectors.BottomToTop : _frameManager.DatumPlane.BottomToTop);
                ltarget.Sort(sortcomparer);
                rtarget.Sort(sortcomparer);

                var firstLine = LineUtils.NewLineBound(ltarget.FirstOrDefault(), ltarget.LastOrDefault());
                var lastLine = LineUtils.NewLineBound(rtarget.FirstOrDefault(), rtarget.LastOrDefault());

                if (firstLine == null && fnewParentWallModel.Count == 0)
                {
                    firstLine = LineUtils.GetLineOfMinimalLength(doc, ltarget.Count > 0 ? ltarget.First() : leftLine.Origin, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                }
                if (lastLine == null && fnewParentWallModelRight.Count == 0)
                    lastLine = LineUtils.GetLineOfMinimalLength(doc, rtarget.Count > 0 ? rtarget.First() : rightLine.Origin, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);

                leftSegment = new EndFrameSegment(firstLine, 0, FrameSide.Left, defaultFrameInfo.GetFrameEndType(WallJoinType.FTS), WallJoinType.FTS);
                rightSegment = new EndFrameSegment(lastLine, 0, FrameSide.Right, defaultFrameInfo.GetFrameEndType(WallJoinType.F), WallJoinType.F);

                if (ltarget.Count > 0)
                {
                    leftSegment.TopUID = helper.GetConnectedTopSegmentUid(ltarget.Last());
                    leftSegment.BottomUID = helper.GetConnectedBottomSegmentUid(ltarget.First());
                }
                if (rtarget.Count > 0)
                {
                    rightSegment.TopUID = helper.GetConnectedTopSegmentUid(rtarget.Last());
                    rightSegment.BottomUID = helper.GetConnectedBottomSegmentUid(rtarget.First());
                }

                //Asssign parts end joins

                if (isParting)
                {
                    partEndConnectionsFromHostHelper?.AssignFrameEndJoinsFromParentHost(leftSegment, rightSegment, framingSymbol, defaultFrameInfo);
                }

                var defFrameInfo = _frameManager.Frame.GetDefaultFrameInfo();
                leftSegment.InitConnectionConfig(defFrameInfo.DefaultWallFrame, null);
                rightSegment.InitConnectionConfig(defFrameInfo.DefaultWallFrame, null);

                output.Add(leftSegment);
                output.Add(rightSegment);
            }
            try
            {
                //Technically what we want is, that the frame pushes the plate inside the end stud for some distance (to not cause a little gap between plate end and studs). But this doesn't actually reach the boarder line. For this we make the stud
                //a bit longer, so we can extend the plates towards the stud length.

                if (fnewParentWallModel.Count == 0)
                {
                    leftSegment.ConnectionConfig?.CustomConnection?.NullifyBeamCount();
                    leftSegment.IsInTriangleEnd = true;//We need this to correct the frame extension line in case of "outsized" intersection wanted.
                }
                if (fnewParentWallModelRight.Count == 0)
                {
                    rightSegment.ConnectionConfig?.CustomConnection?.NullifyBeamCount();
                    rightSegment.IsInTriangleEnd = true;
                }
            }
            catch { }


            FlipFsplitedJoinsIfNeeded(_frameManager.FrameHost, defaultFrameInfo, _frameManager.Frame, leftSegment, rightSegment);
            return output;
        }
        public double GetSideFamilySymbolOffset(FrameSide frameSide)
        {
            return FrameEndUtils.GetSideFamilySymbolOffset(frameSide, _frameManager.Frame, _frameManager.FrameHost.Document);
        }

        /// <summary>
        /// Flips F-Split joins if top/bottom or left/right is reversed in the frame.
        /// 
        /// This is called only in the frame edit process (Revit command). "Normal" updates are handled by the data passed and the curve direction setup 
        /// correctly (because this must not be changed). 
        /// </summary>
        public static void FlipFsplitedJoinsIfNeeded(TotalFrame frame, Document doc)
        {
            var frameHost = frame.CommonWallFrameInfo.GetFrameHost(doc);
            var defaultFrameInfo = frame.GetDefaultFrameInfo().DefaultWallFrame;
            var leftEnd = frame.GetLeftEndFrameSegment();
            var rightEnd = frame.GetRightEndFrameSegment();
            FlipFsplitedJoinsIfNeeded(frameHost, defaultFrameInfo, frame, leftEnd, rightEnd);
        }

        /// <summary>
        /// Flips F-Split joins if top/bottom or left/right is reversed in the frame.
        /// </summary>
        public static void FlipFsplitedJoinsIfNeeded(FramingHost frameHost, DefaultWallFrameInfo defaultFrameInfo, TotalFrame frameExternal, EndFrameSegment leftEnd, EndFrameSegment rightEnd)
        {
            if (frameHost.ParentHost.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.ReverseStartEndConnections))
            {
                if (leftEnd.JoinType.IsFSplittedJoin())
                {
                    //Because we can have the joins on the host side and not just the actual frame side we must flip the connection config
                    var oppositeJoin = leftEnd.JoinType.GetOppositeFSplittedJoin();
                    leftEnd.ConnectionConfig = EndFrameSegment.PickConnectionConfig(frameExternal.GetDefaultFrameInfo().DefaultWallFrame, oppositeJoin);
                    leftEnd.EndType = defaultFrameInfo.GetFrameEndType(oppositeJoin);
                    leftEnd.IsFSplitedEndAndFlippedToOpposite = true;
                }
                else
                {
                    leftEnd.IsFSplitedEndAndFlippedToOpposite = false;
                }

                if (rightEnd.JoinType.IsFSplittedJoin())
                {
                    //Because we can have the joins on the host side and not just the actual frame side we must flip the connection config
                    var oppositeJoin = rightEnd.JoinType.GetOppositeFSplittedJoin();
                    rightEnd.ConnectionConfig = EndFrameSegment.PickConnectionConfig(frameExternal.GetDefaultFrameInfo().DefaultWallFrame, oppositeJoin);
                    rightEnd.EndType = defaultFrameInfo.GetFrameEndType(oppositeJoin);
                    rightEnd.IsFSplitedEndAndFlippedToOpposite = true;
                }
                else
                {
                    rightEnd.IsFSplitedEndAndFlippedToOpposite = false;
                }
            }
        }

        private List<XYZ> GetIntersections(IntersectManager intersectManager, Line leftLine, XYZ sortDirection, Document doc, double lengthenDist = 0)
        {
            List<XYZ> intL = new List<XYZ>();
            try
            {
                if (leftLine != null)
                {
                    var ints = intersectManager.Intersect(leftLine, lengthenDist);
                    if (ints != null && ints.Count > 0)
                    {
                        var comparer = new XYZ_ByDirectionComparer(sortDirection);
                        ints.Sort(comparer);
                        intL = _frameManager.DatumPlane.PushPointsOnPlane(ints);
                    }
                }
            }
            catch
            {
            }
        
            return intL;
        }
    }
}
