/*
 * Breaks Revit wall joins by pulling wall ends back from the wall they met, pushing partner walls
 * up to that wall's face, and later restores, reverses or re-gaps those changes. Public entry
 * points read the gap and shortening mode from WallJoinsConfiguration and find connections through
 * WallConnections. They send end-to-end connections to the ProceedEndToEndJT methods and T
 * connections to the ProceedTJT methods, which call MakeWallShorter or MakeWallLonger or rewrite
 * the location line directly. Each changed end's original point, gap and partner wall go into a
 * WallEnds record stored per wall through WallJoinsPersistance, and the restore, reverse and
 * gap-change calls read that record back. Per-type unjoin permission and gaps come from an XML
 * file loaded once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using LanmeNo.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.BID.WallJoins.Configuration;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.BID.WallJoins.Container;
using static LanmeNo.Utilities.AppDomainUtils.ApplicationData;
using LanmeNo.Revit.Extentions.BID.WallJoins.AutoClick;
using LanmeNo.ElementUtils.WallUtils;

namespace LanmeNo.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// ClickOnWallShorthen, ClickOnWallLengthen and the two list gap-change methods open their own
    /// transactions. The other editing methods open none here, so their caller must hold one, as
    /// Revit requires for model changes.
    /// </summary>
    public class WallJoinsManager
    {
        /// <summary>
        /// Set by the constructor and replaced on each DisallowWallJoinsToSelected call. It is
        /// handed to the stored WallEnds records when they reverse, re-shorten or re-gap walls, and
        /// it supplies the active document for the gap-change transactions.
        /// </summary>
        private UIApplication _uiApp;
        /// <summary>
        /// Only assigned in DisallowWallJoinsToSelected. ProceedEndToEndJT reads it to decide which
        /// wall of a pair is shortened and which is extended, so it is null until that method has
        /// run.
        /// </summary>
        private List<Autodesk.Revit.DB.Wall> _selectedWalls;
        /// <summary>
        /// Holds per-type unjoin permission and gap values. It is never null after construction,
        /// because a failed load falls back to a default instance.
        /// </summary>
        private WallTypesXmlInformation _wallTypesConfig;

        private Wall _userClickedWall;

        private const short _defaultGapDistanceToUndefinedInFeets = 0;

        /// <summary>
        /// The type config is loaded once here and reused by every later call on this instance.
        /// Edits to the XML file take effect only in a new manager.
        /// </summary>
        public WallJoinsManager(UIApplication uiApp) 
        {
            _uiApp = uiApp;

            InitalizeTypeConfig();
        }

        private void InitalizeTypeConfig()
        {
            try
            {
                // Any failure while reading or parsing the XML is swallowed and leaves the field
                // null. The as cast also gives null when the file yields another type, so the
                // fallback below covers both cases.
                _wallTypesConfig = DeserializeXml(typeof(WallTypesXmlInformation), wallTypesXmlFileName) as WallTypesXmlInformation;
            }
            catch { }

            if(_wallTypesConfig == null)
            {
                _wallTypesConfig = new WallTypesXmlInformation();
            }
        }

        /// <summary>
        /// Undoes earlier unjoin work. For every selected wall with a stored WallEnds record, it
        /// asks the record to restore the start and then the end. Walls without a record are left
        /// untouched.
        /// </summary>
        public void AllowWallJoinsToSelectedFormConfig(List<Autodesk.Revit.DB.Wall> selectedWalls, UIApplication uiApp)
        {
            foreach (var wall in selectedWalls)
            {
                WallEnds wallEnds = WallJoinsPersistance.GetWallJoinInformation(wall);

                if (wallEnds != null)
                {
                    // Each end is tried on its own. An exception from the lookup or the restore of
                    // one end skips only that end, and the other end and the remaining walls are
                    // still processed.
                    try
                    {
                        var wallwef = wallEnds.wallEnds[WallEndType.Start];
                        wallEnds.ResoreToOriginalState(WallEndType.Start, uiApp, wall);
                    }
                    catch (Exception) { }

                    try
                    {
                        var wallwef = wallEnds.wallEnds[WallEndType.End];
                        wallEnds.ResoreToOriginalState(WallEndType.End, uiApp, wall);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// End-to-end connections use the global gap here because useTypeConfig is false. Per-type
        /// unjoin permission is still checked inside the proceed methods, and T connections always
        /// look up the type gap.
        /// </summary>
        public void DisallowWallJoinsToSelectedFormConfig(List<Autodesk.Revit.DB.Wall> selectedWalls, UIApplication uiApp)
        {
            WallJoinsConfiguration wjConfig = Configuration.WallJoinsConfiguration.GetConfiguration();

            DisallowWallJoinsToSelected(selectedWalls, uiApp, wjConfig.GapDistanceInFeet, wjConfig.ShorteringType, false);
        }

        /// <summary>
        /// Same as the method above, except that end-to-end connections also take their gap from
        /// the wall's type entry, with the global gap as fallback.
        /// </summary>
        public void DisallowWallJoinsToSelectedFormTypesConfig(List<Wall> selectedWalls, UIApplication uiApp)
        {
            WallJoinsConfiguration wjConfig = Configuration.WallJoinsConfiguration.GetConfiguration();
            DisallowWallJoinsToSelected(selectedWalls, uiApp, wjConfig.GapDistanceInFeet, wjConfig.ShorteringType, true);
        }

        /// <summary>
        /// Gathers the connections of the selected walls for the chosen mode, then reshapes each
        /// connection by its type. It also makes uiApp and selectedWalls the state that the proceed
        /// methods read.
        /// </summary>
        private void DisallowWallJoinsToSelected(List<Wall> selectedWalls, UIApplication uiApp, double gapDistanceInFeet, WallShorteningType shorteningType, bool useTypeConfig = false)
        {
            _uiApp = uiApp;
            _selectedWalls = selectedWalls;
            List<WallsToConnectJoin> WTConfigurations = new List<WallsToConnectJoin>();

            foreach (Wall wall in selectedWalls)
            {
                // Only the three At modes gather connections. ShorthenOneEnd and LenthenOneEnd
                // match no case here, which leaves the list empty and leads to the fallback at the
                // bottom.
                switch (shorteningType)
                {
                    case WallShorteningType.AtBothEnds:
                        // This case assigns the list rather than adding to it, so after the loop
                        // the list holds what InvestigateWallsConnections22 returned for the last
                        // wall, checked against the whole selection.
                        WTConfigurations = WallConnections.InvestigateWallsConnections22(wall, selectedWalls);
                        break;
                    case WallShorteningType.AtStartPoint:
                        // The single-end modes add each wall's connections at that one end through
                        // WallConnections.AddUnlisted into the shared list.
                        WallConnections.AddUnlisted(WTConfigurations, WallConnections.InvestigateWallsConnectionsOneEnd(wall, WallEndType.Start));
                        break;
                    case WallShorteningType.AtEndPoint:
                        WallConnections.AddUnlisted(WTConfigurations, WallConnections.InvestigateWallsConnectionsOneEnd(wall, WallEndType.End));
                        break;
                }
                
            }

            foreach(var wtc in WTConfigurations)
            {
                // An exception in one connection is swallowed so the others still run. Geometry
                // already changed for that connection before the throw stays in the open
                // transaction.
                try
                {
                    WallConnectionType connType = wtc.ConnectionType;

                    // Connection types other than EndToEnd and TType are skipped without any
                    // change.
                    switch (connType)
                    {
                        case WallConnectionType.EndToEnd:
                            ProceedEndToEndJT(wtc, gapDistanceInFeet, shorteningType, useTypeConfig);
                            break;
                        case WallConnectionType.TType:
                            ProceedTJT(wtc, gapDistanceInFeet);
                            break;
                    }
                }
                catch { }

            }

            // With no connection gathered, joins are disallowed on the whole selection through
            // WallUtilities, and no WallEnds record is written for any wall.
            if(WTConfigurations.Count == 0)
            {
                WallUtilities.DisallowWallJoinsToWalls(selectedWalls);
            }
        }

        /// <summary>
        /// Handles one end-to-end pair. It unjoins the ends whose types allow it, then trims one
        /// wall back by the gap and extends the other to the first wall's face. Each changed wall's
        /// original end point and partner go into its WallEnds record. If neither type allows
        /// unjoining, nothing at all changes.
        /// </summary>
        private void ProceedEndToEndJT(WallsToConnectJoin wtc, double gapDistanceInFeet, WallShorteningType shorteningType,  bool useTypeConfig = false)
        {
            bool isAllowed0 = IsUnjoinAllowedFromTypesConfig(wtc.Wall0);
            bool isAllowed1 = IsUnjoinAllowedFromTypesConfig(wtc.Wall1);

            if (!isAllowed0 && !isAllowed1)
                return;
            // Here joins are disallowed before any geometry change. ProceedEndToEndJT_OneEnd does
            // the same steps after the change.
            if (isAllowed0)
            {
                WallUtilities.DisallowWallJoinAtEnd(wtc.Wall0, wtc.Wall0EndType);
            }
            if (isAllowed1)
            {
                WallUtilities.DisallowWallJoinAtEnd(wtc.Wall1, wtc.Wall1EndType);
            }

            // Existing records are loaded so new end information is added to what earlier runs
            // stored. A wall with no record starts with a fresh WallEnds.
            WallEnds wallEnds0 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall0);
            WallEnds wallEnds1 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall1);

            if (wallEnds0 == null)
                wallEnds0 = new WallEnds(wtc.Wall0);

            if (wallEnds1 == null)
                wallEnds1 = new WallEnds(wtc.Wall1);

            WallEndInformation wEI_0 = null;
            WallEndInformation wEI_1 = null;
            


            // ShorthenOneEnd trims Wall0 and extends Wall1, and LenthenOneEnd does the reverse.
            // The three At modes choose per wall by whether it is in _selectedWalls.
            switch (shorteningType)
            {   //JOINED - Wall0 - Wall1
                //NOT JOINED(wall shorter) - Wall0 - 
                //EXTENDED(wall longer) - Wall1 - 
                case WallShorteningType.ShorthenOneEnd:
                    //JOINED 
                    if (useTypeConfig)
                    {
                        // Wall0's type gap replaces the parameter. Any later lookup in this call
                        // therefore receives it as its fallback.
                        gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.Wall0, gapDistanceInFeet);
                    }
                    if (isAllowed0)
                    {
                        // The end point is read before MakeWallShorter edits the location curve,
                        // so the record keeps the wall's original end position for a later
                        // restore.
                        wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall0), (int)wtc.Wall0EndType), wtc.Wall0EndType, isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);

                        // The end that is trimmed is given by Wall0EndType. The AtStartPoint
                        // argument does not select it.
                        MakeWallShorter(_uiApp, wtc.Wall0, wtc.Wall1, (int)wtc.Wall0EndType, gapDistanceInFeet, WallShorteningType.AtStartPoint);
                    }
                    if (isAllowed1)
                    {
                        // The extended wall is recorded with isMadeExtended set and the same gap
                        // value, while MakeWallLonger below runs with its default gap of 0.
                        wEI_1 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall1), (int)wtc.Wall1EndType), wtc.Wall1EndType, isMadeJoineable: false, isMadeExtended: true, gapDistanceInFeet);

                        MakeWallLonger(_uiApp, wtc.Wall1, wtc.Wall0, (int)wtc.Wall1EndType);
                    }
                    break;
                // Mirror of the case above: Wall1 is trimmed using Wall1's type gap, and Wall0 is
                // extended up to Wall1.
                case WallShorteningType.LenthenOneEnd:
                    if (useTypeConfig)
                    {
                        gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.Wall1, gapDistanceInFeet);
                    }
                    if (isAllowed1)
                    {
                        wEI_1 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall1), (int)wtc.Wall1EndType), wtc.Wall1EndType, isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);

                        MakeWallShorter(_uiApp, wtc.Wall1, wtc.Wall0, (int)wtc.Wall1EndType, gapDistanceInFeet, WallShorteningType.AtStartPoint);
                    }
                    if (isAllowed0)
                    {
                        wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall0), (int)wtc.Wall0EndType), wtc.Wall0EndType, isMadeJoineable: false, isMadeExtended: true, gapDistanceInFeet);

                        MakeWallLonger(_uiApp, wtc.Wall0, wtc.Wall1, (int)wtc.Wall0EndType);
                    }
                    break;
                case WallShorteningType.AtStartPoint:
                case WallShorteningType.AtEndPoint:
                case WallShorteningType.AtBothEnds:
                    //Wall0 - Wall1 JOINED
                    bool isWall0Selected = _selectedWalls.FindAll(x => x.Id == wtc.Wall0.Id).Count == 1;
                    bool isWall1Selected = _selectedWalls.FindAll(x => x.Id == wtc.Wall1.Id).Count == 1;
                    // Selected walls are trimmed and unselected ones extended. With both selected,
                    // only Wall0 is trimmed and Wall1 is extended. With neither selected, both are
                    // extended. For example, selecting only Wall1 extends Wall0 and trims Wall1.
                    bool areBothSelected = isWall0Selected && isWall1Selected;

                    // JOINED (wall shorter)
                    if (isWall0Selected)
                    {
                        if (useTypeConfig)
                        {
                            gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.Wall0, gapDistanceInFeet);
                        }
                        if (isAllowed0)
                        {
                            wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall0), (int)wtc.Wall0EndType), wtc.Wall0EndType, isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);

                            MakeWallShorter(_uiApp, wtc.Wall0, wtc.Wall1, (int)wtc.Wall0EndType, gapDistanceInFeet, WallShorteningType.AtStartPoint);
                        }
                    }
                    else
                    // EXTEND (wall longer)
                    {
                        // Wall0 Extend
                        if (isAllowed0)
                        {
                            // Extended ends in these modes are recorded with a gap of 0, while the
                            // one-end modes above record the gap.
                            wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall0), (int)wtc.Wall0EndType), wtc.Wall0EndType, isMadeJoineable: false, isMadeExtended: true, 0);

                            MakeWallLonger(_uiApp, wtc.Wall0, wtc.Wall1, (int)wtc.Wall0EndType);
                        }
                    }

                    // JOINED (wall shorter)
                    if (isWall1Selected && !areBothSelected)
                    {
                        // gapDistanceInFeet may already hold Wall0's type gap at this point, and
                        // that value becomes the fallback for Wall1's lookup.
                        if (useTypeConfig)
                        {
                            gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.Wall1, gapDistanceInFeet);
                        }
                        if (isAllowed1)
                        { 
                            wEI_1 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall1), (int)wtc.Wall1EndType), wtc.Wall1EndType, isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);

                            MakeWallShorter(_uiApp, wtc.Wall1, wtc.Wall0, (int)wtc.Wall1EndType, gapDistanceInFeet, WallShorteningType.AtStartPoint);
                        }
                    }
                    else
                    // EXTEND (wall longer)
                    {
                        // Wall1 Extend
                        if (isAllowed1)
                        {
                            wEI_1 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall1), (int)wtc.Wall1EndType), wtc.Wall1EndType, isMadeJoineable: false, isMadeExtended: true, 0);

                            MakeWallLonger(_uiApp, wtc.Wall1, wtc.Wall0, (int)wtc.Wall1EndType);
                        }
                    }
                    break;
            }

            // Only walls that were changed get a new entry. The entry names the partner wall's Id
            // and end so the pair can be found from either side, and the whole WallEnds object is
            // written back.
            if(wEI_0 != null)
            {
                wEI_0.AddJoiningWall(new IdWallEndType(wtc.Wall1.Id, wtc.Wall1EndType));
                wallEnds0.AddWallEndInformation(wEI_0);
                
                WallJoinsPersistance.SetWallJoinInformation(wtc.Wall0, wallEnds0);
            }
            if(wEI_1 != null)
            {
                wEI_1.AddJoiningWall(new IdWallEndType(wtc.Wall0.Id, wtc.Wall0EndType));
                wallEnds1.AddWallEndInformation(wEI_1);

                WallJoinsPersistance.SetWallJoinInformation(wtc.Wall1, wallEnds1);
            }
        }

        /// <summary>
        /// Returns the type-specific gap, or the given default when the type config has no value or
        /// throws.
        /// </summary>
        private double GetGapDistanceFromTypesConfig(Wall wall, double defaultGapDistanceInFeet)
        {
            try
            {
                defaultGapDistanceInFeet = _wallTypesConfig.GetGapDistanceForType(wall, defaultGapDistanceInFeet);
            }
            catch { }

            return defaultGapDistanceInFeet;
        }

        /// <summary>
        /// Unlike the gap lookup, an exception from the type config is not caught here and reaches
        /// the caller.
        /// </summary>
        private bool IsUnjoinAllowedFromTypesConfig(Wall wall)
        {
            return _wallTypesConfig.GetIfUnjoinIsAllowed(wall);
        }

        /// <summary>
        /// Handles a T connection, where the joiner's end meets the side of another wall. The
        /// joiner's line is cut so its end sits the gap away from the nearer face of the joined
        /// wall, and records are written for both walls. The joined wall's geometry is not changed.
        /// </summary>
        private void ProceedTJT(WallsToConnectJoin wtc, double gapDistanceInFeet)
        {
            // The per-type gap is always used for T connections, whatever useTypeConfig the caller
            // chose.
            gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.TTypeJoiner, gapDistanceInFeet);
            if (!IsUnjoinAllowedFromTypesConfig(wtc.TTypeJoiner))
            {
                return;
            }
            // Joins are disallowed at each of the pair's valid ends before the joiner's curve is
            // replaced.
            DissableWallJoinsAtEnds(wtc);

            LocationCurve location = LocationUtils.GetLocationCurve(wtc.TTypeJoiner);

            Plane s1, s2;
            // s1 and s2 are the planes of the two side faces of the wall being joined to.
            WallUtilities.GetWallSideFacesPlanes(wtc.TTypeJoinsTo, out s1, out s2);

            // Both face points lie on the joiner's line through its connected end, with the second
            // point set along the line direction. The cast needs a straight joiner: a curved one
            // throws, and the caller's catch skips that connection.
            XYZ t1 = IntersectionUtils.LinePlaneIntersection(s1.Normal, s1.Origin, 
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType), 
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType) + ((Line)location.Curve).Direction * 100);
            XYZ t2 = IntersectionUtils.LinePlaneIntersection(s2.Normal, s2.Origin,
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType),
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType) + ((Line)location.Curve).Direction * 100);

            WallEnds wallEnds0 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall0);
            WallEnds wallEnds1 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall1);
            if (wallEnds0 == null)
                wallEnds0 = new WallEnds(wtc.Wall0);
            if (wallEnds1 == null)
                wallEnds1 = new WallEnds(wtc.Wall1);

            WallEndInformation wEI_0, wEI_1;

            XYZ xyz;
            // For a Start end, the face crossing nearer the joiner's far end (end 1) is kept, and
            // the gap is added along the line direction, into the joiner. Example: joiner
            // (0,0)-(10,0), faces at x=0.5 and x=-0.5, gap 0.1. The distances to (10,0) are 9.5
            // and 10.5, so x=0.5 is kept and the new line runs (0.6,0)-(10,0).
            if (wtc.Wall0EndType == WallEndType.Start)
            {
                double dist0 = t1.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 1));

                if (t2.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 1)) > dist0)
                {
                    xyz = t1;

                    xyz = t1 + ((Line)location.Curve).Direction * gapDistanceInFeet;
                }
                else
                {
                    xyz = t2;
                    xyz = t2 + ((Line)location.Curve).Direction * gapDistanceInFeet;
                }
                // The original end point is captured before location.Curve is replaced. The joined
                // wall's entry gets no point, neither flag and a gap of -1, since its geometry
                // does not change.
                wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType), wtc.Wall0EndType,
                    isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);
                wEI_1 = new WallEndInformation(null, wtc.Wall1EndType,
                    isMadeJoineable: false, isMadeExtended: false, -1);

                // Assigning location.Curve moves the joiner in the model. End 1 is kept and the
                // connected start is moved.
                location.Curve = LineUtils.NewLineBound(xyz, CurveUtils.GetEndPoint(location.Curve, 1));
            }
            else
            {

                // For an End end the roles are mirrored. Distances are measured to end 0, and the
                // gap is applied against the line direction, so the new line runs from end 0 to
                // the offset point.
                double dist0 = t1.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 0));

                if (t2.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 0)) > dist0)
                {
                    xyz = t1;

                    xyz = t1 + ((Line)location.Curve).Direction.Negate() * gapDistanceInFeet;
                }
                else
                {
                    xyz = t2;
                    xyz = t2 + ((Line)location.Curve).Direction.Negate() * gapDistanceInFeet;
                }
                wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType), wtc.Wall0EndType,
                    isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);
                wEI_1 = new WallEndInformation(null, wtc.Wall1EndType,
                    isMadeJoineable: false, isMadeExtended: false, -1);

                location.Curve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(location.Curve, 0), xyz);
            }
            
            

            // Each entry points at the other wall and its end type, so the pair can be traced from
            // either record.
            wEI_0.AddJoiningWall(new IdWallEndType(wtc.Wall1.Id, wtc.Wall1EndType));
            wEI_1.AddJoiningWall(new IdWallEndType(wtc.Wall0.Id, wtc.Wall0EndType));

            wallEnds0.AddWallEndInformation(wEI_0);
            wallEnds1.AddWallEndInformation(wEI_1);

            WallJoinsPersistance.SetWallJoinInformation(wtc.TTypeJoiner, wallEnds0);
            WallJoinsPersistance.SetWallJoinInformation(wtc.TTypeJoinsTo, wallEnds1);
        }


        /// <summary>
        /// Disallows joins at each end of the pair that WallUtilities.IsWallEndValid accepts. It
        /// calls WallUtils with the end cast to an int index.
        /// </summary>
        private static void DissableWallJoinsAtEnds(WallsToConnectJoin wtc)
        {
            if (WallUtilities.IsWallEndValid(wtc.Wall0EndType))
            {
                WallUtils.DisallowWallJoinAtEnd(wtc.Wall0, (int)wtc.Wall0EndType);
            }
            if (WallUtilities.IsWallEndValid(wtc.Wall1EndType))
            {
                WallUtils.DisallowWallJoinAtEnd(wtc.Wall1, (int)wtc.Wall1EndType);
            }
        }

        /// <summary>
        /// Counterpart to DissableWallJoinsAtEnds: allows joins again at each valid end of the
        /// pair.
        /// </summary>
        private static void EnableWallJoinsAtEnds(WallsToConnectJoin wtc)
        {
            if (WallUtilities.IsWallEndValid(wtc.Wall0EndType))
            {
                WallUtils.AllowWallJoinAtEnd(wtc.Wall0, (int)wtc.Wall0EndType);
            }
            if (WallUtilities.IsWallEndValid(wtc.Wall1EndType))
            {
                WallUtils.AllowWallJoinAtEnd(wtc.Wall1, (int)wtc.Wall1EndType);
            }
        }

        /// <summary>
        /// Trims wallToMakeShorter at the given end so it stops the gap short of the nearer face of
        /// wallToMakeShoerterFrom. Face points come from intersecting an unbound copy of the
        /// trimmed wall's curve with the other wall's face planes or cylindrical faces, so
        /// crossings beyond the current ends are found too.
        /// </summary>
        private void MakeWallShorter(
            UIApplication uiApp,
            Wall wallToMakeShorter,
            Wall wallToMakeShoerterFrom,
            int wallToMakeShorterEnd,
            double gabDistanceInFeet = 0,
            WallShorteningType shorteningType = WallShorteningType.AtStartPoint)
        {
            Curve wallToMakeShoerterFromCurve = LocationUtils.GetLocationCurveCurveAsCopy(wallToMakeShoerterFrom);
            // MakeUnbound runs only on Clone() results. The bound curves stay available for end
            // point lookups.
            Curve wallToMakeShoerterFromUnboundCurve = wallToMakeShoerterFromCurve.Clone();
            wallToMakeShoerterFromUnboundCurve.MakeUnbound();
            Curve wallToMakeShorterCurve = LocationUtils.GetLocationCurveCurveAsCopy(wallToMakeShorter);
            Curve wallToMakeShorterUnboundCurve = wallToMakeShorterCurve.Clone();
            wallToMakeShorterUnboundCurve.MakeUnbound();

            XYZ intersection0 = null;
            XYZ intersection1 = null;
            if (wallToMakeShoerterFromCurve is Line)
            {
                Plane exteriorPlane = WallUtilities.GetStraightWallExteriorPlane(wallToMakeShoerterFrom);
                Plane interiorPlane = WallUtilities.GetStraightWallInteriorPlane(wallToMakeShoerterFrom);
                if (wallToMakeShorterCurve is Line)
                {
                    intersection0 = IntersectionUtils.CurvePlaneIntersection(wallToMakeShorterUnboundCurve, exteriorPlane, true);
                    intersection1 = IntersectionUtils.CurvePlaneIntersection(wallToMakeShorterUnboundCurve, interiorPlane, true);
                }
                else if (wallToMakeShorterCurve is Arc)
                {
                    // An arc can cross a plane twice, so for each face the crossing nearest the
                    // end being trimmed is kept. Both faces need at least one crossing, or both
                    // points stay null.
                    List<XYZ> intersections00 = IntersectionUtils.CurvePlaneIntersections(wallToMakeShorterUnboundCurve, exteriorPlane, true);
                    List<XYZ> intersections01 = IntersectionUtils.CurvePlaneIntersections(wallToMakeShorterUnboundCurve, interiorPlane, true);
                    if(!CollectionUtils.IsNullOrEmptyIList(intersections00) && !CollectionUtils.IsNullOrEmptyIList(intersections01))
                    {
                        XYZ endPoint0 = CurveUtils.GetEndPoint(wallToMakeShorterCurve, wallToMakeShorterEnd);
                        intersection0 = PointUtils.GetNearestPoint(endPoint0, intersections00);
                        intersection1 = PointUtils.GetNearestPoint(endPoint0, intersections01);
                    }
                }
            }
            else if (wallToMakeShoerterFromCurve is Arc)
            {
                // For a curved source wall the faces are cylindrical. FindIntersectionMethod may
                // return several points, and again the one nearest the trimmed end is taken.
                CylindricalFace exteriorPlane = WallUtilities.GetWallExteriorCylindricalFaceAlmostUnboundPlane(wallToMakeShoerterFrom);
                CylindricalFace interiorPlane = WallUtilities.GetWallInteriorCylindricalFaceAlmostUnboundPlane(wallToMakeShoerterFrom);

                List<XYZ> o0 = LanmeNo.Geometry.IntersectionUtils.FindIntersectionMethod(wallToMakeShorterUnboundCurve, exteriorPlane);
                List<XYZ> o1 = LanmeNo.Geometry.IntersectionUtils.FindIntersectionMethod(wallToMakeShorterUnboundCurve, interiorPlane);

                if (!CollectionUtils.IsNullOrEmptyIList(o0) && !CollectionUtils.IsNullOrEmptyIList(o1))
                {
                    XYZ endPoint0 = CurveUtils.GetEndPoint(wallToMakeShorterCurve, wallToMakeShorterEnd);
                    intersection0 = PointUtils.GetNearestPoint(endPoint0, o0);
                    intersection1 = PointUtils.GetNearestPoint(endPoint0, o1);
                }
            }

            // a and b are the distances from the current end to the two face crossings, and the
            // smaller one plus the gap is cut off. Example: a = 0.25, b = 0.75, gap 0.1 gives a
            // cut of 0.35. Equal distances use b.
            if (intersection0 != null && intersection1 != null)
            {
                LocationCurve wallToMakeShorterLocationCurve = LocationUtils.GetLocationCurve(wallToMakeShorter);

                double a = intersection0.DistanceTo(CurveUtils.GetEndPoint(wallToMakeShorterLocationCurve.Curve, wallToMakeShorterEnd));
                double b = intersection1.DistanceTo(CurveUtils.GetEndPoint(wallToMakeShorterLocationCurve.Curve, wallToMakeShorterEnd));

                if (b > a)
                {
                    WallUtilities.MakeWallShorter(wallToMakeShorter, wallToMakeShorterEnd, gabDistanceInFeet + a);
                }
                else
                {
                    WallUtilities.MakeWallShorter(wallToMakeShorter, wallToMakeShorterEnd, gabDistanceInFeet + b);
                }
            }
            else
            {
                // When no face crossings were found but the unbound curves overlap, the wall is
                // cut by the gap alone. Otherwise the wall is left unchanged.
                SetComparisonResult setComparisonResult = wallToMakeShorterUnboundCurve.Intersect(wallToMakeShoerterFromUnboundCurve);
                if (setComparisonResult == SetComparisonResult.Overlap)
                {
                    WallUtilities.MakeWallShorter(wallToMakeShorter, wallToMakeShorterEnd, gabDistanceInFeet);
                }
            }
        }

        /// <summary>
        /// Extends wallToMakeLonger at the given end up to a face of wallToMakeLongerFrom, found
        /// the same way as in MakeWallShorter. Every call in this class leaves gabDistanceInFeet at
        /// its default of 0.
        /// </summary>
        private void MakeWallLonger(UIApplication uiApp, Wall wallToMakeLonger, Wall wallToMakeLongerFrom, int wallToMakeLongerEnd, double gabDistanceInFeet = 0)
        {
            Curve wallToMakeLongerFromCurve = LocationUtils.GetLocationCurveCurveAsCopy(wallToMakeLongerFrom);
            Curve wallToMakeLongerFromUnboundCurve = wallToMakeLongerFromCurve.Clone();
            wallToMakeLongerFromUnboundCurve.MakeUnbound();
            Curve wallToMakeLongerCurve = LocationUtils.GetLocationCurveCurveAsCopy(wallToMakeLonger);
            Curve wallToMakeLongerUnboundCurve = wallToMakeLongerCurve.Clone();
            wallToMakeLongerUnboundCurve.MakeUnbound();

            XYZ intersection0 = null;
            XYZ intersection1 = null;
            if (wallToMakeLongerFromCurve is Line)
            {
                Plane exteriorPlane = WallUtilities.GetStraightWallExteriorPlane(wallToMakeLongerFrom);
                Plane interiorPlane = WallUtilities.GetStraightWallInteriorPlane(wallToMakeLongerFrom);
                if (wallToMakeLongerCurve is Line)
                {
                    intersection0 = IntersectionUtils.CurvePlaneIntersection(wallToMakeLongerUnboundCurve, exteriorPlane, true);
                    intersection1 = IntersectionUtils.CurvePlaneIntersection(wallToMakeLongerUnboundCurve, interiorPlane, true);
                }
                else if (wallToMakeLongerCurve is Arc)
                {
                    List<XYZ> intersections00 = IntersectionUtils.CurvePlaneIntersections(wallToMakeLongerUnboundCurve, exteriorPlane, true);
                    List<XYZ> intersections01 = IntersectionUtils.CurvePlaneIntersections(wallToMakeLongerUnboundCurve, interiorPlane, true);
                    if (!CollectionUtils.IsNullOrEmptyIList(intersections00) && !CollectionUtils.IsNullOrEmptyIList(intersections01))
                    {
                        XYZ endPoint0 = CurveUtils.GetEndPoint(wallToMakeLongerCurve, wallToMakeLongerEnd);
                        intersection0 = PointUtils.GetNearestPoint(endPoint0, intersections00);
                        intersection1 = PointUtils.GetNearestPoint(endPoint0, intersections01);
                    }
                }
            }
            else if (wallToMakeLongerFromCurve is Arc)
            {
                CylindricalFace exteriorPlane = WallUtilities.GetWallExteriorCylindricalFaceAlmostUnboundPlane(wallToMakeLongerFrom);
                CylindricalFace interiorPlane = WallUtilities.GetWallInteriorCylindricalFaceAlmostUnboundPlane(wallToMakeLongerFrom);

                List<XYZ> o0 = LanmeNo.Geometry.IntersectionUtils.FindIntersectionMethod(wallToMakeLongerUnboundCurve, exteriorPlane);
                List<XYZ> o1 = LanmeNo.Geometry.IntersectionUtils.FindIntersectionMethod(wallToMakeLongerUnboundCurve, interiorPlane);

                if (!CollectionUtils.IsNullOrEmptyIList(o0) && !CollectionUtils.IsNullOrEmptyIList(o1))
                {
                    XYZ endPoint0 = CurveUtils.GetEndPoint(wallToMakeLongerCurve, wallToMakeLongerEnd);
                    intersection0 = PointUtils.GetNearestPoint(endPoint0, o0);
                    intersection1 = PointUtils.GetNearestPoint(endPoint0, o1);
                }
            }

            if (intersection0 != null && intersection1 != null)
            {
                LocationCurve wallToMakeLongerLocationCurve = LocationUtils.GetLocationCurve(wallToMakeLonger);
                // The end is pushed to the exteriorPlane crossing when that point is not already
                // on the current curve, within a 0.001 tolerance. Otherwise the interiorPlane
                // crossing is tried. If both lie on the curve, the wall is left as it is.
                if(!CurveUtils.IsOnCurve(wallToMakeLongerCurve, intersection0, 0.001))
                {
                    wallToMakeLongerLocationCurve.Curve = CurveUtils.PushCurveEndToPoint(wallToMakeLongerCurve, wallToMakeLongerEnd, intersection0, wallToMakeLonger.Document);
                }
                else
                {
                    if (!CurveUtils.IsOnCurve(wallToMakeLongerCurve, intersection1, 0.001))
                    {
                        wallToMakeLongerLocationCurve.Curve = CurveUtils.PushCurveEndToPoint(wallToMakeLongerCurve, wallToMakeLongerEnd, intersection1, wallToMakeLonger.Document);
                    }
                }
            }
            else
            {
                // Without face crossings, the helper lengthens the wall by gabDistanceInFeet,
                // which is 0 for every call in this class.
                WallUtilities.MakeWallLonger(wallToMakeLonger, wallToMakeLongerEnd, gabDistanceInFeet);
            }
        }

        /// <summary>
        /// Re-allows joins at both ends of each wall without touching geometry or stored records. A
        /// wall whose call throws is skipped.
        /// </summary>
        public void AllowWallJoinsOnlyIntersections(List<Wall> walls)
        {
            foreach (var wall in walls)
            {
                try
                {
                    WallUtils.AllowWallJoinAtEnd(wall, (int)WallEndType.Start);
                    WallUtils.AllowWallJoinAtEnd(wall, (int)WallEndType.End);
                }
                catch { }
            }
        }

        /// <summary>
        /// Each click command builds a new AutoJoinUnjoinManager for the given selection and starts
        /// it in lengthen, shorten or reverse mode.
        /// </summary>
        public void ClickJoinsLenthen(List<Wall> selectedWalls, UIApplication uiApp)
        {
            AutoJoinUnjoinManager autoJoinUnjoinManager = new AutoJoinUnjoinManager(uiApp, selectedWalls);

            autoJoinUnjoinManager.StartLengthen();
        }

        public void ClickJoinsShorten(List<Wall> selectedWalls, UIApplication uiApp)
        {
            AutoJoinUnjoinManager autoJoinUnjoinManager = new AutoJoinUnjoinManager(uiApp, selectedWalls);

            autoJoinUnjoinManager.StartShorten();
        }

        public void ClickJoinsReverse(List<Wall> selectedWalls, UIApplication uiApp)
        {
            AutoJoinUnjoinManager autoJoinUnjoinManager = new AutoJoinUnjoinManager(uiApp, selectedWalls);

            autoJoinUnjoinManager.StartReverse();
        }

        /// <summary>
        /// Shortens at one clicked end inside its own transaction, whose name appears in Revit's
        /// undo list. Exceptions are swallowed and whatever was done is still committed.
        /// wasToJoinZero starts true, so a failure skips the follow-up.
        /// </summary>
        internal void ClickOnWallShorthen(Wall wall, LanmeNo.ElementUtils.WallUtils.WallEndType endType, double gapDistance)
        {
            bool wasToJoinZero = true;
            Transaction transaction = new Transaction(wall.Document, "aa");
            transaction.Start();
            try
            {
                wasToJoinZero = DisallowWallJoinsToOneEnd(wall, gapDistance, WallShorteningType.ShorthenOneEnd, endType);
            }
            catch { }

            transaction.Commit();

            // A false result means no connection was found at that end. In that case, if the type
            // allows it, the stored record re-shortens an already unjoined end with gap 0, after
            // and outside the committed transaction.
            if (!wasToJoinZero && IsUnjoinAllowedFromTypesConfig(wall))
            {
                TryToDo(wall, 0, WallShorteningType.ShorthenOneEnd, endType);
            }
        }

        /// <summary>
        /// Same flow as ClickOnWallShorthen, but in LenthenOneEnd mode.
        /// </summary>
        internal void ClickOnWallLengthen(Wall wall, LanmeNo.ElementUtils.WallUtils.WallEndType endType, double gapDistance)
        {
            bool wasToJoinZero = true;
            Transaction transaction = new Transaction(wall.Document, "aa");
            transaction.Start();
            try
            {
                wasToJoinZero = DisallowWallJoinsToOneEnd(wall, gapDistance, WallShorteningType.LenthenOneEnd, endType);
            }
            catch { }

            transaction.Commit();

            if (!wasToJoinZero && IsUnjoinAllowedFromTypesConfig(wall))
            {
                TryToDo(wall, 0, WallShorteningType.LenthenOneEnd, endType);
            }

            
        }

        /// <summary>
        /// Reads the global gap, but only the wall, end type and _uiApp reach WallEnds.Reverse,
        /// which is told not to use the type config. Nothing happens when the type disallows
        /// unjoining or the wall has no record, and no transaction is opened here.
        /// </summary>
        internal void ClickOnWallReverse(Wall wall, LanmeNo.ElementUtils.WallUtils.WallEndType endType)
        {
            WallJoinsConfiguration wjConfig = Configuration.WallJoinsConfiguration.GetConfiguration();

            if (IsUnjoinAllowedFromTypesConfig(wall))
            {
                DisallowWallJoinsToOneEndReverse(wall, wjConfig.GapDistanceInFeet, WallShorteningType.ShorthenOneEnd, endType);
            }
        }

        /// <summary>
        /// Processes only the connections at one end of one wall, with per-connection exceptions
        /// swallowed. It returns false only when fromUser is true and no connection was found,
        /// which lets the click handlers fall back to the stored record.
        /// </summary>
        public bool DisallowWallJoinsToOneEnd(
            Wall wall,
            double gapDistanceInFeet,
            WallShorteningType shorteningType,
            LanmeNo.ElementUtils.WallUtils.WallEndType endType,
            bool fromUser = true,
            bool useTypeConfig = true
            )
        {
           List<WallsToConnectJoin> WTConfigurations = WallConnections.InvestigateWallsConnectionsOneEnd(wall, endType);

            // The clicked end is unjoined first, even when no connection is found.
            if (IsUnjoinAllowedFromTypesConfig(wall))
            {
                WallUtilities.DisallowWallJoinAtEnd(wall, endType);
            }
            foreach (var wtc in WTConfigurations)
            {
                try
                {
                    WallConnectionType connType = wtc.ConnectionType;

                    switch (connType)
                    {
                        case WallConnectionType.EndToEnd:
                            ProceedEndToEndJT_OneEnd(wtc, gapDistanceInFeet, shorteningType, useTypeConfig);
                            break;
                        case WallConnectionType.TType:
                            ProceedTJT2(wtc, gapDistanceInFeet);
                            break;
                    }
                }
                catch { }

            }

            // & on two bools evaluates both sides but gives the same result as &&.
            if (WTConfigurations.Count == 0 & fromUser)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works only from a stored record. A wall never unjoined through these methods has none
        /// and is left alone.
        /// </summary>
        private void TryToDo(Wall wall, double gapDistanceInFeet, WallShorteningType shorteningType, LanmeNo.ElementUtils.WallUtils.WallEndType endType)
        {
            WallEnds wallEnds = WallJoinsPersistance.GetWallJoinInformation(wall);
            if (wallEnds == null)
                return;
            wallEnds.LengthenOrShorthenAlreadyDisjoined(gapDistanceInFeet, shorteningType, endType, _uiApp);
        }

        private void DisallowWallJoinsToOneEndReverse(Wall wall, double gapDistanceInFeet, WallShorteningType shorteningType, LanmeNo.ElementUtils.WallUtils.WallEndType endType)
        {
            ProceedEndToEndJT_OneEndReverse(wall, gapDistanceInFeet, shorteningType, endType);
        }

        /// <summary>
        /// One-end version of ProceedEndToEndJT. Only ShorthenOneEnd and LenthenOneEnd change
        /// geometry and records. Other modes still disallow joins at the allowed ends, and here
        /// joins are disallowed after the geometry change.
        /// </summary>
        private void ProceedEndToEndJT_OneEnd(WallsToConnectJoin wtc, double gapDistanceInFeet, WallShorteningType shorteningType, bool useTypeConfig)
        {
            bool isAllowed0 = IsUnjoinAllowedFromTypesConfig(wtc.Wall0);
            bool isAllowed1 = IsUnjoinAllowedFromTypesConfig(wtc.Wall1);

            if (!isAllowed0 && !isAllowed1)
                return;

            WallEnds wallEnds0 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall0);
            WallEnds wallEnds1 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall1);

            if (wallEnds0 == null)
                wallEnds0 = new WallEnds(wtc.Wall0);

            if (wallEnds1 == null)
                wallEnds1 = new WallEnds(wtc.Wall1);

            WallEndInformation wEI_0 = null;
            WallEndInformation wEI_1 = null;



            switch (shorteningType)
            {
                case WallShorteningType.ShorthenOneEnd:
                    //JOINED 
                    if (useTypeConfig)
                    {
                        // With useTypeConfig false, the caller's gap is used.
                        // DisallowWallJoinsToOneEnd defaults it to true.
                        gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.Wall0, gapDistanceInFeet);
                    }
                    if (isAllowed0)
                    {
                        wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall0), (int)wtc.Wall0EndType), wtc.Wall0EndType, isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);

                        MakeWallShorter(_uiApp, wtc.Wall0, wtc.Wall1, (int)wtc.Wall0EndType, gapDistanceInFeet, WallShorteningType.AtStartPoint);
                    }
                    if (isAllowed1)
                    {
                        wEI_1 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall1), (int)wtc.Wall1EndType), wtc.Wall1EndType, isMadeJoineable: false, isMadeExtended: true, gapDistanceInFeet);

                        MakeWallLonger(_uiApp, wtc.Wall1, wtc.Wall0, (int)wtc.Wall1EndType);
                    }
                    break;
                case WallShorteningType.LenthenOneEnd:
                    if (useTypeConfig)
                    {
                        gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.Wall1, gapDistanceInFeet);
                    }
                    if (isAllowed1)
                    {
                        wEI_1 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall1), (int)wtc.Wall1EndType), wtc.Wall1EndType, isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);

                        MakeWallShorter(_uiApp, wtc.Wall1, wtc.Wall0, (int)wtc.Wall1EndType, gapDistanceInFeet, WallShorteningType.AtStartPoint);
                    }
                    if (isAllowed0)
                    {
                        wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(wtc.Wall0), (int)wtc.Wall0EndType), wtc.Wall0EndType, isMadeJoineable: false, isMadeExtended: true, gapDistanceInFeet);

                        MakeWallLonger(_uiApp, wtc.Wall0, wtc.Wall1, (int)wtc.Wall0EndType);
                    }
                    break;
            }

            if (isAllowed0)
            {
                WallUtilities.DisallowWallJoinAtEnd(wtc.Wall0, wtc.Wall0EndType);
            }
            if (isAllowed1)
            {
                WallUtilities.DisallowWallJoinAtEnd(wtc.Wall1, wtc.Wall1EndType);
            }


            if (wEI_0 != null)
            {
                wEI_0.AddJoiningWall(new IdWallEndType(wtc.Wall1.Id, wtc.Wall1EndType));
                wallEnds0.AddWallEndInformation(wEI_0);

                WallJoinsPersistance.SetWallJoinInformation(wtc.Wall0, wallEnds0);
            }
            if (wEI_1 != null)
            {
                wEI_1.AddJoiningWall(new IdWallEndType(wtc.Wall0.Id, wtc.Wall0EndType));
                wallEnds1.AddWallEndInformation(wEI_1);

                WallJoinsPersistance.SetWallJoinInformation(wtc.Wall1, wallEnds1);
            }
        }

        /// <summary>
        /// Relies only on the stored record. The gap and mode parameters are not passed on to
        /// Reverse.
        /// </summary>
        private void ProceedEndToEndJT_OneEndReverse(Wall wall, double gapDistanceInFeet, WallShorteningType shorteningType, LanmeNo.ElementUtils.WallUtils.WallEndType endType)
        {
            WallEnds wallEnds = WallJoinsPersistance.GetWallJoinInformation(wall);
            if (wallEnds == null)
                return;
            wallEnds.Reverse(endType, _uiApp, useTypeConfig: false);
        }

        /// <summary>
        /// Variant of ProceedTJT for the one-end path. It does not disallow joins at the pair's
        /// ends; DisallowWallJoinsToOneEnd unjoins the clicked end beforehand when its type allows.
        /// The joiner's line is cut to the gap off the nearer face in the same way.
        /// </summary>
        private void ProceedTJT2(WallsToConnectJoin wtc, double gapDistanceInFeet)
        {
            gapDistanceInFeet = GetGapDistanceFromTypesConfig(wtc.TTypeJoiner, gapDistanceInFeet);
            if (!IsUnjoinAllowedFromTypesConfig(wtc.TTypeJoiner))
            {
                return;
            }

            LocationCurve location = LocationUtils.GetLocationCurve(wtc.TTypeJoiner);

            Plane s1, s2;
            WallUtilities.GetWallSideFacesPlanes(wtc.TTypeJoinsTo, out s1, out s2);

            XYZ t1 = IntersectionUtils.LinePlaneIntersection(s1.Normal, s1.Origin,
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType),
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType) + ((Line)location.Curve).Direction * 100);
            XYZ t2 = IntersectionUtils.LinePlaneIntersection(s2.Normal, s2.Origin,
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType),
                CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType) + ((Line)location.Curve).Direction * 100);

            WallEnds wallEnds0 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall0);
            WallEnds wallEnds1 = WallJoinsPersistance.GetWallJoinInformation(wtc.Wall1);
            if (wallEnds0 == null)
                wallEnds0 = new WallEnds(wtc.Wall0);
            if (wallEnds1 == null)
                wallEnds1 = new WallEnds(wtc.Wall1);

            WallEndInformation wEI_0, wEI_1;

            XYZ xyz;
            // Same face choice and gap offset as in ProceedTJT; the worked example there applies
            // here.
            if (wtc.Wall0EndType == WallEndType.Start)
            {
                double dist0 = t1.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 1));

                if (t2.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 1)) > dist0)
                {
                    xyz = t1;

                    xyz = t1 + ((Line)location.Curve).Direction * gapDistanceInFeet;
                }
                else
                {
                    xyz = t2;
                    xyz = t2 + ((Line)location.Curve).Direction * gapDistanceInFeet;
                }
                wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType), wtc.Wall0EndType,
                    isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);
                wEI_1 = new WallEndInformation(null, wtc.Wall1EndType,
                    isMadeJoineable: false, isMadeExtended: false, -1);

                location.Curve = LineUtils.NewLineBound(xyz, CurveUtils.GetEndPoint(location.Curve, 1));
            }
            else
            {

                double dist0 = t1.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 0));

                if (t2.DistanceTo(CurveUtils.GetEndPoint(location.Curve, 0)) > dist0)
                {
                    xyz = t1;

                    xyz = t1 + ((Line)location.Curve).Direction.Negate() * gapDistanceInFeet;
                }
                else
                {
                    xyz = t2;
                    xyz = t2 + ((Line)location.Curve).Direction.Negate() * gapDistanceInFeet;
                }
                wEI_0 = new WallEndInformation(CurveUtils.GetEndPoint(location.Curve, (int)wtc.Wall0EndType), wtc.Wall0EndType,
                    isMadeJoineable: true, isMadeExtended: false, gapDistanceInFeet);
                wEI_1 = new WallEndInformation(null, wtc.Wall1EndType,
                    isMadeJoineable: false, isMadeExtended: false, -1);

                location.Curve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(location.Curve, 0), xyz);
            }



            wEI_0.AddJoiningWall(new IdWallEndType(wtc.Wall1.Id, wtc.Wall1EndType));

            wallEnds0.AddWallEndInformation(wEI_0);

            WallJoinsPersistance.SetWallJoinInformation(wtc.TTypeJoiner, wallEnds0);

            {
                wEI_0.AddJoiningWall(new IdWallEndType(wtc.Wall1.Id, wtc.Wall1EndType));
                // The joined wall gets an entry pointing back at the joiner, and its record is
                // stored under TTypeJoinsTo.
                wEI_1.AddJoiningWall(new IdWallEndType(wtc.Wall0.Id, wtc.Wall0EndType));
                wallEnds0.AddWallEndInformation(wEI_0);
                wallEnds1.AddWallEndInformation(wEI_1);

                WallJoinsPersistance.SetWallJoinInformation(wtc.TTypeJoiner, wallEnds0);
                WallJoinsPersistance.SetWallJoinInformation(wtc.TTypeJoinsTo, wallEnds1);
            }
        }

        /// <summary>
        /// Re-gaps every selected wall that has a stored record, using the global gap, with one
        /// start and commit per wall; walls without a record are skipped. The finally block commits
        /// even when re-gapping throws, and the exception then leaves the loop, so later walls are
        /// not processed.
        /// </summary>
        public void ChangeGapDistanceFromConfig(List<Wall> selectedWalls)
        {
            WallJoinsConfiguration wjConfig = Configuration.WallJoinsConfiguration.GetConfiguration();
            Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document, "aa");
            foreach (var wall in selectedWalls)
            {
                WallEnds wallEnds = WallJoinsPersistance.GetWallJoinInformation(wall);
                if (wallEnds != null)
                {
                    transaction.Start();
                    try
                    {
                        wallEnds.ChangeGapDistanceBothEnds(wjConfig.GapDistanceInFeet, _uiApp);
                        WallJoinsPersistance.SetWallJoinInformation(wall, wallEnds);
                    }
                    finally
                    {
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Same as the method above, but each wall's gap comes from its type entry, with the global
        /// gap as fallback. An exception from that lookup is not caught here, unlike in
        /// GetGapDistanceFromTypesConfig.
        /// </summary>
        public void ChangeGapDistanceFromTYPEConfig(List<Wall> selectedWalls)
        {
            WallJoinsConfiguration wjConfig = Configuration.WallJoinsConfiguration.GetConfiguration();
            Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document, "aa");
            foreach (var wall in selectedWalls)
            {
                WallEnds wallEnds = WallJoinsPersistance.GetWallJoinInformation(wall);
                if (wallEnds != null)
                {
                    transaction.Start();
                    try
                    {
                        double gap = _wallTypesConfig.GetGapDistanceForType(wall, wjConfig.GapDistanceInFeet);
                        wallEnds.ChangeGapDistanceBothEnds(gap, _uiApp);
                        WallJoinsPersistance.SetWallJoinInformation(wall, wallEnds);
                    }
                    finally
                    {
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Opens no transaction, so the caller must hold one. The given gap is used as it is,
        /// without any type lookup.
        /// </summary>
        public void ChangeGapDistanceFromConfigClick(Wall wall, double gap)
        {
            WallEnds wallEnds = WallJoinsPersistance.GetWallJoinInformation(wall);
            if (wallEnds != null)
            {
                wallEnds.ChangeGapDistanceBothEnds(gap, _uiApp);
                WallJoinsPersistance.SetWallJoinInformation(wall, wallEnds);
            }
        }



        /// <summary>
        /// Name of the XML file that InitalizeTypeConfig passes to DeserializeXml. It is public and
        /// static, so changing it before constructing a manager changes which file is loaded.
        /// </summary>
        public static string wallTypesXmlFileName = "WallTypesJoinsConfiguration.xml";
    }
}
