/*
 * Keeps per-wall records of how each wall end (start, end or middle) was shortened or lengthened
 * away from its joined walls, and lets those ends be restored, flipped between shortened and
 * lengthened, or given a new gap. Each record holds the wall's id, its location curve and a
 * dictionary of WallEndInformation keyed by end type. Related walls' records are read and written
 * through WallJoinsPersistance. Every operation first restores the end to its original joined
 * state in its own series of committed transactions, and only then opens a new transaction for the
 * new shortening, so callers must not hold an open transaction when calling them.
 */
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using System;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;
using WallUtils = LanmeNo.ElementUtils.WallUtils;

namespace LanmeNo.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// Record of one wall's modified ends, identified by the wall's element id; partner walls are
    /// reached through the JoinsTo lists of each end's information.
    /// </summary>
    public class WallEnds
    {
        public double Ver = 1;
        public Curve Lc;
        public ElementId Id;
        /// <summary>
        /// One entry per end type; null until the first AddWallEndInformation call, so every reader
        /// checks it for null first.
        /// </summary>
        public SerializableDictionary<LanmeNo.ElementUtils.WallUtils.WallEndType, WallEndInformation> wallEnds;
        
        /// <summary>
        /// Leaves every field unset, including the end dictionary.
        /// </summary>
        public WallEnds() {}


        /// <summary>
        /// Captures the wall's id and current location curve; no end information is added here.
        /// </summary>
        public WallEnds(Wall wall)
        {
            this.Id = wall.Id;
            Lc = wall.GetLocationCurveCurve();
        }
        public void SetLocationCurve(Curve locationCurve)
        {
            this.Lc = locationCurve;
        }
        /// <summary>
        /// Creates the dictionary on first use and stores the entry under its EndType, so a second
        /// entry for the same end replaces the first.
        /// </summary>
        internal void AddWallEndInformation(WallEndInformation wei)
        {
            if (this.wallEnds == null)
            {
                this.wallEnds = new SerializableDictionary<WallUtils.WallEndType, WallEndInformation>();
            }
            if(this.wallEnds.ContainsKey(wei.EndType))
            {
                this.wallEnds[wei.EndType] = wei;
                return;
            }
            this.wallEnds[wei.EndType] = wei;
        }

        /// <summary>
        /// Swaps a modified end to the opposite state with a zero gap: a shortened end is rebuilt
        /// as lengthened and a lengthened one as shortened. Nothing happens when the end has no
        /// information or when it is shortened and its partner is shortened too.
        /// </summary>
        public void Reverse(WallUtils.WallEndType endType, UIApplication uiApp, bool useTypeConfig = false)
        {
            if (this.wallEnds != null && this.wallEnds.ContainsKey(endType) && this.wallEnds[endType] != null )
            {
                if (this.wallEnds[endType].IsShorthenedAndConnectingShorthenedToo(uiApp.ActiveUIDocument.Document))
                {
                    return;
                }

                Wall wall = this.Id.GetWall(uiApp.ActiveUIDocument.Document);

                // Called before the transaction below is started, because the restore commits its
                // own transactions and Revit does not allow a second transaction to start while
                // one is open.
                ResoreToOriginalState(endType, uiApp, wall);

                Transaction trr = new Transaction(uiApp.ActiveUIDocument.Document, "aa");
                trr.Start();
                WallJoinsManager wjm = new WallJoinsManager(uiApp);
                if (this.wallEnds[endType].Shortened)
                {
                    wjm.DisallowWallJoinsToOneEnd(wall, 0, WallShorteningType.LenthenOneEnd, endType, false, true);
                }
                else if (this.wallEnds[endType].Lengthened)
                {
                    wjm.DisallowWallJoinsToOneEnd(wall, 0, WallShorteningType.ShorthenOneEnd, endType, false, true);
                }
                trr.Commit();
            }
        }

        /// <summary>
        /// Puts the end back to its joined state in six committed steps on one reused Transaction
        /// object: restore stored geometry for this wall and its partners, allow joins at this end,
        /// allow joins at every partner end, regenerate and disallow, allow again, then nudge the
        /// wall. Each step is committed before the next begins, so later steps see the earlier
        /// changes in the model.
        /// </summary>
        public void ResoreToOriginalState(WallUtils.WallEndType endType, UIApplication uiApp, Wall wall)
        {
            Transaction tr = new Transaction(uiApp.ActiveUIDocument.Document, "aa");

            tr.Start();
            RestoreOriginalJoinedStateNoAllow(endType, uiApp);
            tr.Commit();

            tr.Start();
            wall.AllowWallJoinAtEnd(endType);
            tr.Commit();

            tr.Start();
            AllowJoining(endType, uiApp);
            tr.Commit();

            tr.Start();
            // Regenerates so the disallow/allow toggle that follows works on the geometry produced
            // by the previous steps.
            uiApp.ActiveUIDocument.Document.Regenerate();
            wall.DisallowWallJoinAtEnd(endType);
            tr.Commit();
            tr.Start();
            wall.AllowWallJoinAtEnd(endType);
            tr.Commit();

            tr.Start();
            try
            {
                // Moves the wall by 0.0001 times the vector returned for its location curve; any
                // failure of the move is ignored and the empty transaction is still committed.
                wall.Location.Move(wall.GetLocationCurveCurve().GetVectorOfCurve()*0.0001);
            }
            catch { }
            tr.Commit();
        }


        /// <summary>
        /// Restores stored original geometry for this end and then for every partner end listed in
        /// JoinsTo, using each partner's own persisted record; joins are not re-allowed here. A
        /// failure on one partner is skipped, but a failure before or inside this end's restore
        /// stops the rest silently.
        /// </summary>
        private void RestoreOriginalJoinedStateNoAllow(WallUtils.WallEndType endType, UIApplication uiApp)
        {
            try
            {
                TryToFixStoredOriginalEndPointsByIntersecting(endType, uiApp);

                this.wallEnds[endType].RestoreOriginal(this.Id, uiApp, endType);
                foreach (IdWallEndType item in this.wallEnds[endType].JoinsTo)
                {
                    Wall wall = item.GetWall(uiApp.ActiveUIDocument.Document);
                    if(wall != null)
                    {
                        WallEnds info = WallJoinsPersistance.GetWallJoinInformation(wall);
                        if(info != null && info.wallEnds != null && info.wallEnds.ContainsKey(item.EndType))
                        {
                            try
                            {
                                info.wallEnds[item.EndType].RestoreOriginal(info.Id, uiApp, item.EndType);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only when the end joins exactly one wall and both location curves are straight lines,
        /// replaces the stored original point of this end and of the partner's end with the point
        /// where the two lines, extended without bounds, cross.
        /// </summary>
        private void TryToFixStoredOriginalEndPointsByIntersecting(WallUtils.WallEndType endType, UIApplication uiApp)
        {
            try
            {
                if (this.wallEnds[endType].JoinsTo.Count == 1)
                {
                    Wall wall0 = this.Id.GetWall(uiApp.ActiveUIDocument.Document);
                    if (wall0 != null)
                    {
                        IdWallEndType idToBeFixed = this.wallEnds[endType].JoinsTo[0];
                        Wall wall1 = idToBeFixed.GetWall(uiApp.ActiveUIDocument.Document);
                        if (wall1 != null)
                        {
                            LocationCurve lc0 = wall0.GetLocationCurve();
                            LocationCurve lc1 = wall1.GetLocationCurve();
                            if (lc0.Curve is Line && lc1.Curve is Line)
                            {

                                // Works on clones so that making the curve unbound does not change
                                // the walls' own location curves.
                                Curve curve0 = wall0.GetLocationCurveCurve().Clone() as Curve;
                                curve0.MakeUnbound();
                                Curve curve1 = wall1.GetLocationCurveCurve().Clone() as Curve;
                                curve1.MakeUnbound();
                                XYZ intersecPoint = curve0.GetIntersectionPoint(curve1);
                                if (intersecPoint != null)
                                {
                                    this.wallEnds[endType].SetOrgPoint(intersecPoint);

                                    WallEnds wallJoinsInfo = WallJoinsPersistance.GetWallJoinInformation(wall1);
                                    if (wallJoinsInfo != null)
                                    {
                                        wallJoinsInfo.wallEnds[idToBeFixed.EndType].SetOrgPoint(intersecPoint);
                                        // The partner's record is written back to the partner
                                        // wall; this wall's updated point stays only in this
                                        // object.
                                        WallJoinsPersistance.SetWallJoinInformation(wall1, wallJoinsInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Allows joining at the matching end of every partner wall that still exists in the
        /// document.
        /// </summary>
        private void AllowJoining(WallUtils.WallEndType endType, UIApplication uiApp)
        {
            foreach (IdWallEndType item in this.wallEnds[endType].JoinsTo)
            {
                Wall wall = item.GetWall(uiApp.ActiveUIDocument.Document);
                if(wall != null)
                {
                    wall.AllowWallJoinAtEnd(item.EndType);
                }
            }
        }

        /// <summary>
        /// Switches an end between shortened and lengthened while keeping its stored GapDistance.
        /// For example, a shortened end asked to LenthenOneEnd is restored and then lengthened by
        /// the same gap. Requests that match the current state return early, as does a shorten
        /// request when both ends are already shortened.
        /// </summary>
        internal void LengthenOrShorthenAlreadyDisjoined(double gapDistanceInFeet, WallShorteningType shorteningType, WallUtils.WallEndType endType, UIApplication uiApp)
        {
            if (this.wallEnds != null && this.wallEnds.ContainsKey(endType) && this.wallEnds[endType] != null)
            {
                if (this.wallEnds[endType].IsShorthenedAndConnectingShorthenedToo(uiApp.ActiveUIDocument.Document) && shorteningType == WallShorteningType.ShorthenOneEnd)
                {
                    return;
                }
                if ((this.wallEnds[endType].Shortened && shorteningType == WallShorteningType.ShorthenOneEnd) ||
                    (this.wallEnds[endType].Lengthened && shorteningType == WallShorteningType.LenthenOneEnd) )
                {
                    return;
                }
                Wall wall = this.Id.GetWall(uiApp.ActiveUIDocument.Document);

                // If the end is neither shortened nor lengthened, this restore still runs and the
                // transaction below commits with no change.
                ResoreToOriginalState(endType, uiApp, wall);

                Transaction tr = new Transaction(uiApp.ActiveUIDocument.Document, "aa");
                tr.Start();
                WallJoinsManager wjm = new WallJoinsManager(uiApp);
                if (this.wallEnds[endType].Shortened && shorteningType == WallShorteningType.LenthenOneEnd)
                {
                    wjm.DisallowWallJoinsToOneEnd(wall, this.wallEnds[endType].GapDistance, WallShorteningType.LenthenOneEnd, endType, false, true);
                }
                else if (this.wallEnds[endType].Lengthened && shorteningType == WallShorteningType.ShorthenOneEnd)
                {
                    wjm.DisallowWallJoinsToOneEnd(wall, this.wallEnds[endType].GapDistance, WallShorteningType.ShorthenOneEnd, endType, false, true);
                }
                tr.Commit();
            }
        }
        /// <summary>
        /// Applies the new gap to the start and end of this wall, then through the middle entry to
        /// the partner walls joined there.
        /// </summary>
        internal void ChangeGapDistanceBothEnds(double newGapDistance, UIApplication uiApp)
        {
            ChangeGapDistanceOneEnd(newGapDistance, WallUtils.WallEndType.Start, uiApp);
            ChangeGapDistanceOneEnd(newGapDistance, WallUtils.WallEndType.End, uiApp);

            ChangeGapDistanceOneEndMidlle(newGapDistance, WallUtils.WallEndType.Midlle, uiApp);

        }
        /// <summary>
        /// Adjusts only a shortened end. The gap is measured again from the model, and the wall is
        /// moved by the difference between the new and measured values. For example, a measured
        /// 0.10 ft and a new 0.25 ft shortens the wall by 0.15 ft, while a new 0.05 ft lengthens it
        /// by 0.05 ft.
        /// </summary>
        private void ChangeGapDistanceOneEnd(double newGapDistance, WallUtils.WallEndType endType, UIApplication uiApp, bool firstTime = true)
        {
            if (this.wallEnds != null && this.wallEnds.ContainsKey(endType) && this.wallEnds[endType] != null)
            {
                double oldGapDistance = 0;
                double difference = newGapDistance - this.wallEnds[endType].GapDistance;
                if (this.wallEnds[endType].Shortened)
                {
                    Wall wall = this.Id.GetWall(uiApp.ActiveUIDocument.Document);

                    // -1 marks a gap that could not be measured (missing wall or no matching
                    // partner), in which case nothing changes.
                    oldGapDistance = wall != null ? RecalculateGapDistance(wall, endType, uiApp) : -1;
                    if (oldGapDistance != -1)
                    {
                        difference = newGapDistance - oldGapDistance;
                        if (wall != null)
                        {
                            XYZ newEndOfWall = null;
                            if (difference > 0)
                            {
                                newEndOfWall = wall.MakeWallShorter((int)endType, difference);
                            }
                            else
                            {
                                difference = Math.Abs(difference);
                                newEndOfWall = wall.MakeWallLonger((int)endType, difference);

                            }

                            // The stored GapDistance is updated only when the shorten or lengthen
                            // call returned a new end point.
                            if (newEndOfWall != null)
                            {
                                this.wallEnds[endType].GapDistance = newGapDistance;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For the middle entry, each partner wall's record is loaded, its own end at the joint
        /// gets the new gap, and the record is saved back to that partner.
        /// </summary>
        private void ChangeGapDistanceOneEndMidlle(double newGapDistance, WallUtils.WallEndType endType, UIApplication uiApp)
        {

            if (this.wallEnds != null && this.wallEnds.ContainsKey(endType) && this.wallEnds[endType] != null)
            {
                if (endType == WallUtils.WallEndType.Midlle)
                {
                    foreach (IdWallEndType item in this.wallEnds[endType].JoinsTo)
                    {
                        Wall wall0 = item.GetWall(uiApp.ActiveUIDocument.Document);
                        if (wall0 != null)
                        {
                            WallEnds wallJoinsInfo = WallJoinsPersistance.GetWallJoinInformation(wall0);
                            if (wallJoinsInfo != null)
                            {
                                wallJoinsInfo.ChangeGapDistanceOneEnd(newGapDistance, item.EndType, uiApp, false);
                                WallJoinsPersistance.SetWallJoinInformation(wall0, wallJoinsInfo);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculate real gap distance between walls ( from the end point of wall specified ) base on angle.
        /// </summary>
        /// <param name="wall">The wall from the end of which you start measuring the gap</param>
        private double RecalculateGapDistance(Wall wall, WallUtils.WallEndType endType, UIApplication uiApp)
        {
            // The wall's end at this end type is projected onto each partner's lengthened location
            // curve. The first partner is used whose projection lies along this wall's line
            // direction or its reverse. If the projection does not match, a second try intersects
            // this wall's line, made unbound, with the partner's line and checks the result the
            // same way. Returns -1 when no partner qualifies; errors in the second try are
            // ignored.
            XYZ endPoint = wall.GetWallEndPoint((int)endType);
            LocationCurve lc = wall.GetLocationCurve();

            if (endPoint != null)
            {
                foreach (var joinEnd in this.wallEnds[endType].JoinsTo)
                {
                    Wall wall1 = joinEnd.GetWall(uiApp.ActiveUIDocument.Document);
                    if (wall1 == null)
                    {
                        continue;
                    }
                    LocationCurve lc1 = wall1.GetLocationCurve();
                    XYZ intersectionPoint = ProjectionUtils.GetPointProjected(WallUtilities.LengthenCurve(lc1.Curve, uiApp.ActiveUIDocument.Document), endPoint);
                    if (intersectionPoint != null)
                    {
                        XYZ vectorFromEndPoimntToProjection = endPoint.GetVector(intersectionPoint);
                        if ((lc.Curve as Line) != null &&
                            (vectorFromEndPoimntToProjection.IsAlmostEqualTo((lc.Curve as Line).Direction) ||
                            vectorFromEndPoimntToProjection.IsAlmostEqualTo((lc.Curve as Line).Direction.Negate())))
                        {
                            return GetGapDistanceBetweenWalls(wall, wall1, endType, joinEnd.EndType, uiApp);
                        }
                        try
                        {
                            if ((lc1.Curve as Line) != null)
                            {
                                Line lineFromWall = LineUtils.NewLineUnbound(lc.Curve.GetEndPoint(0),
                                lc.Curve.GetEndPoint(0).GetVector(lc.Curve.GetEndPoint(1)));

                                if (lc1.Curve as Line != null)
                                {
                                    intersectionPoint = lineFromWall.GetLinesIntersectionPoint(lc1.Curve as Line);
                                    if (intersectionPoint != null)
                                    {
                                        vectorFromEndPoimntToProjection = endPoint.GetVector(intersectionPoint);
                                        if (vectorFromEndPoimntToProjection.IsAlmostEqualTo((lc.Curve as Line).Direction) ||
                                            vectorFromEndPoimntToProjection.IsAlmostEqualTo((lc.Curve as Line).Direction.Negate()))
                                        {
                                            return GetGapDistanceBetweenWalls(wall, wall1, endType, joinEnd.EndType, uiApp);
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the distance from wall0's end point to the nearer side face of wall1, measured
        /// along wall0's unbound location line.
        /// </summary>
        private double GetGapDistanceBetweenWalls(Wall wall0,Wall wall1, WallUtils.WallEndType wall0EndType, WallUtils.WallEndType wall1EndType, UIApplication uiApp)
        {
            LocationCurve wall0LocationCurve = wall0.GetLocationCurve();
            Autodesk.Revit.DB.Plane sideOfWallFirst;
            Autodesk.Revit.DB.Plane sideOfWallSecond;
            // The two side faces of wall1 are taken as planes, so the crossing points below lie on
            // those faces' infinite extensions.
            wall1.GetWallSideFacesPlanes(out sideOfWallFirst, out sideOfWallSecond);
            Curve wall0CurveUnbound = WallUtilities.MakeCurveUnbound(wall0LocationCurve.Curve, uiApp.ActiveUIDocument.Document);

            // Two points at raw (non-normalized) parameters 0 and 1 on the unbound curve define
            // the line that is intersected with each plane.
            XYZ point0 = wall0CurveUnbound.Evaluate(0, false);
            XYZ point1 = wall0CurveUnbound.Evaluate(1, false);
            XYZ sideOfWallfirstPoint = IntersectionUtils.LinePlaneIntersection(sideOfWallFirst.Normal, sideOfWallFirst.Origin, point0, point1);
            XYZ sideOfWallSecondPoint = IntersectionUtils.LinePlaneIntersection(sideOfWallSecond.Normal, sideOfWallSecond.Origin, point0, point1);

            XYZ wall0EndPoint = wall0.GetLocationCurve().Curve.GetEndPoint((int)wall0EndType);
            double gap0 = wall0EndPoint.DistanceTo(sideOfWallfirstPoint);
            double gap1 = wall0EndPoint.DistanceTo(sideOfWallSecondPoint);
            // Picks the nearer face. For example, an end 0.3 ft from one face of a 0.5 ft thick
            // wall is 0.8 ft from the other, so 0.3 is returned.
            if(gap0 < gap1)
            {
                return gap0;
            }
            return gap1;
        }
    }
}
