/*
 * Builds the CNC command lists for the framing members of one parent Revit element and then writes
 * them out in one of three ways: as instance comments, as screw counts, or as text/CSV files in
 * several layouts. A derived class can supply members through GetAllCncElements and receives each
 * assembled member through AddCalculatedMember. The CollectedConnectedMembersForFramingElements
 * overloads attach connected elements to each member: intersecting members, nested or hosted
 * holders, or cutting elements. CollectTrussFramingElementCommands turns those connections into
 * distance-tagged commands stored on each member, and ExportData only reads what that pass stored,
 * so it must run afterwards. LeftDirection, UpDirection and Normal, set by InitDirections, are
 * shared by the geometry and label code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using LanmeNo.CncUtils.HowickV2;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.MaterialUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// Both constructors are non-public, so instances come from derived classes or from code inside
    /// this class. Every construction runs InitDirections against the parent, so ParentElement is
    /// already set when the direction vectors are computed.
    /// </summary>
    public class CNCElementCollection : ICncExporter
    {
        #region propertiesForExport
        /// <summary>
        /// Controls the file writers. OneCSVFile and TwoCSVFiles both force a .csv extension onto
        /// the caller's path, and only OneCSVFile opens the file in append mode, which lets several
        /// collections share one file. Two writers replace None with OneCSVFile, and that change
        /// stays on this field for later calls.
        /// </summary>
        public CncExportFileFormat exportFileFormat;
        /// <summary>
        /// Direction along the parent, recomputed by InitDirections at construction and again at
        /// the start of every CollectTrussFramingElementCommands call. It is passed to
        /// GetCncCommandCodes for every connection of a non-BeamCut member.
        /// </summary>
        public XYZ LeftDirection;
        /// <summary>
        /// Selects the branch in ExportData. A value other than CommentsParameter, File or
        /// CalculateScrews makes ExportData return without doing anything.
        /// </summary>
        public TypeOfCncExport CncExportDestination;
        /// <summary>
        /// Evaluated once per member during collection, and the result is passed as
        /// includeEndToEndOnSameLine to the intersection search. Because it is a delegate, a caller
        /// can replace it to switch the behaviour without subclassing.
        /// </summary>
        public Func<bool> IncludeEndToEndOnSameLineConnection = new Func<bool>(EndToEndOnSameLineDefault);

        /// <summary>
        /// Default target of IncludeEndToEndOnSameLineConnection. It makes the collection pass
        /// false to the intersection search unless the delegate is replaced.
        /// </summary>
        public static bool EndToEndOnSameLineDefault()
        {
            return false;
        }

        #endregion
        #region properties Someone don't like - the 's
        /// <summary>
        /// Recomputed from ParentElement on every read, so it follows parameter edits made between
        /// exports. The file writers use it in header lines.
        /// </summary>
        public string FM_SortMark
        {
            get { return Get_FMSortMark(ParentElement); }
        }

        /// <summary>
        /// When this reads as blank, the plain text writer's header line carries only the sort
        /// mark.
        /// </summary>
        public string Framing_Member_Type
        {
            get { return ParentElement.GetParameterValueString("Framing Member Type"); }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Must be assigned before commands are collected or exported, because unit conversion uses
        /// its CurrentProjectDocument and the parameter exports open transactions through it. The
        /// constructors do not set it.
        /// </summary>
        public DocumentContainer DocHolder;
        public Element ParentElement;
        /// <summary>
        /// UpDirection and Normal keep these defaults only where InitDirections throws before
        /// assigning them, since its catch leaves the earlier values in place.
        /// </summary>
        public  XYZ UpDirection = XYZ.BasisZ;
        public  XYZ Normal = XYZ.BasisX;
        /// <summary>
        /// ExportCalculateSrews overwrites this for each member, so after an export it holds the
        /// factor of the last member processed. A parameter value of zero is stored as 1.
        /// </summary>
        public  double ScrewCountCoeficient = 1;
        /// <summary>
        /// Maps a command to its code and dimension. Without it, the straight-cut step of a
        /// non-BeamCut member fails inside its try and adds nothing. The two point-list writers
        /// also call it outside any try whenever a plate or stud has a nonzero cut angle, so it
        /// must be set before those exports.
        /// </summary>
        public Func<CncCommand, CncCommandInfo> GetCncCommandInfo;
        /// <summary>
        /// Passed to the intersection search and to GetCncCommandCodes. A value of SimpleLog also
        /// forces the end face offset to zero in the command pass.
        /// </summary>
        public CncType CncExportType = CncType.Howick;
        
        #endregion

        #region privateProperties

        /// <summary>
        /// Forwarded unchanged to GetCncCommandCodes for every connection.
        /// </summary>
        private bool _analyzeCuts;
        /// <summary>
        /// Applied to the command string of every nested or hosted holder before that holder is
        /// stored. The identity initializer is always replaced, because the constructor assigns its
        /// argument over it.
        /// </summary>
        Func<string,string> _hostedDetailCncCommandOverride = command => command;
        /// <summary>
        /// Called with "", "FULL" and "FIRST" by the two DEL writers. A blank result for "" or
        /// "FULL" keeps a member out of the corresponding file. Only the protected constructor
        /// assigns it.
        /// </summary>
        Func<CNCElement, string, string> _elementIdentityFormatter;
        Func<Element, string, string, string> _fileNameFormatter;
        #endregion

        #region ctor
        /// <summary>
        /// Stores the parent and the two behaviour settings, then derives the direction vectors,
        /// which is why ParentElement is assigned first.
        /// </summary>
        private CNCElementCollection(Element parentElement, Func<string, string> hostedDetailCncCommandOverride, bool analyzeCuts)
        {
            ParentElement = parentElement;
            _hostedDetailCncCommandOverride = hostedDetailCncCommandOverride;
            _analyzeCuts = analyzeCuts;
            InitDirections();
        }
        /// <summary>
        /// Chains to the private constructor first, so the directions are already initialized when
        /// the formatters are stored.
        /// </summary>
        protected CNCElementCollection(Element parentElement, Func<CNCElement, string, string> elementIdentityFormatter, Func<Element, string, string, string> fileNameFormatter, Func<string, string> hostedDetailCncCommandOverride, bool analyzeCuts) : this(parentElement, hostedDetailCncCommandOverride, analyzeCuts)
        {
            _elementIdentityFormatter = elementIdentityFormatter;
            _fileNameFormatter = fileNameFormatter;
        }
        #endregion
        #region virtualMembers
        /// <summary>
        /// The base version returns a new empty list; derived classes can override it to supply
        /// their members.
        /// </summary>
        public virtual List<CNCElement> GetAllCncElements()
        { return new List<CNCElement>(); }
        #endregion
        /// <summary>
        /// For each entry in memebersLocationCurves that has an instance and a curve, this builds a
        /// new member carrying Straight_Cut and the given type, attaches what
        /// GetTrussMembersForMember finds in memebersLocationCurvesAll and among hosted or nested
        /// holders, and passes it to AddCalculatedMember. Entries missing an instance or curve are
        /// skipped. An exception ends the loop silently, so members registered before it remain
        /// registered.
        /// </summary>
        public void CollectedConnectedMembersForFramingElements(List<FamilyInstance> hostedElements,
            List<CNCElement> memebersLocationCurvesAll, List<CNCElement> memebersLocationCurves,
            CNCElementType trussMemberType)
        {
            try
            {
                foreach (var memberLocationC in memebersLocationCurves)
                {
                    if (memberLocationC != null && memberLocationC.InstanceElement != null &&
                        memberLocationC.CurveOfInstance != null)
                    {
                        // The point argument is null and the command string is empty: the member
                        // is described only by its curve and the Straight_Cut command.
                        var newMembe = new CNCElement(ParentElement, memberLocationC.InstanceElement, trussMemberType,
                            memberLocationC.CurveOfInstance, null, CncCommand.Straight_Cut, "", memberLocationC.Tag);

                        // The whole list is searched, not only this batch, so connections to
                        // members outside memebersLocationCurves are found too. The delegate is
                        // called again for each member.
                        var relatedMembers = GetTrussMembersForMember(memberLocationC, memebersLocationCurvesAll, hostedElements, IncludeEndToEndOnSameLineConnection());

                        if (relatedMembers != null && relatedMembers.Count > 0)
                        {
                            newMembe.ConnectedElements.AddRange(relatedMembers);
                        }
                        
                        // The base AddCalculatedMember is empty, so without an override the built
                        // member is discarded.
                        AddCalculatedMember(trussMemberType,newMembe);
                    }
                }
            }
            catch (Exception e)
            {
                
            }
        }

        /// <summary>
        /// Same flow as the overload above, except that every member is registered as StudFrame and
        /// is built with an object initializer instead of the full constructor.
        /// </summary>
        public void CollectedConnectedMembersForFramingElements(List<FamilyInstance> hostedElements,
            List<CNCElement> memebersLocationCurvesAll, List<CNCElement> frameLocationCurves)
        {
            try
            {
                foreach (var memberLocationC in frameLocationCurves)
                {
                    if (memberLocationC != null && memberLocationC.InstanceElement != null &&
                        memberLocationC.CurveOfInstance != null)
                    {
                        // The initializer sets only the parent, instance and curve; type, command
                        // and tag keep whatever defaults CNCElement gives them.
                        var newMembe = new CNCElement()
                        {
                            ParentElement = ParentElement,
                            InstanceElement = memberLocationC.InstanceElement, 
                            CurveOfInstance = memberLocationC.CurveOfInstance
                        };

                        var relatedMembers = GetTrussMembersForMember(memberLocationC, memebersLocationCurvesAll, hostedElements, IncludeEndToEndOnSameLineConnection());

                        if (relatedMembers != null && relatedMembers.Count > 0)
                        {
                            newMembe.ConnectedElements.AddRange(relatedMembers);
                        }

                        AddCalculatedMember(CNCElementType.StudFrame, newMembe);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Extension point that receives each fully connected member; the base implementation
        /// ignores it.
        /// </summary>
        public virtual void AddCalculatedMember(CNCElementType trussMemberType, CNCElement member)
        {

        }

        /// <summary>
        /// Merges three sources into one list: members that intersect this one, nested
        /// sub-components whose type has a CNC Command, and family instances hosted by this member.
        /// An exception stops collection at that point and returns what was gathered so far. The
        /// result is never null.
        /// </summary>
        private List<CNCElement> GetTrussMembersForMember(CNCElement member, List<CNCElement> memebersLocationCurvesAll, List<FamilyInstance> hostedElements, bool includeEndToEndOnSameLine = false)
        {
            // Because this stays true, a nested or hosted holder whose type has no CNC Command
            // value is skipped rather than given the default command.
            var checkHolderCncCommand = true;
            var dimensionsWitHCommandList = new List<CNCElement>();
            try
            {
                if (member != null)
                {
                    if (memebersLocationCurvesAll != null && memebersLocationCurvesAll.Count > 0)
                    {
                        // The search runs against every member and receives the current export
                        // type and up direction, so its result depends on those fields.
                        var intersMenbersWithHost = CncElementUtils.GetIntersectingMembers(member,
                            memebersLocationCurvesAll, CncExportType, UpDirection,true, includeEndToEndOnSameLine);
                        if (intersMenbersWithHost != null && intersMenbersWithHost.Count > 0)
                        {
                            foreach (var intersectingMember in intersMenbersWithHost)
                            {
                                // Connections without a point are dropped, because later steps
                                // measure distances to PointOfInstance.
                                if (intersectingMember != null && intersectingMember.InstanceElement != null &&
                                    intersectingMember.CurveOfInstance != null &&
                                    intersectingMember.PointOfInstance != null)
                                {
                                    var memberType = GetCNCElementType(intersectingMember);
                                    var commandType = CncCommand.NONE;
                                    var cncCommand = "";

                                    // Only middle-to-middle intersections and Host-type members
                                    // read the type-level CNC Command parameter; every other
                                    // connection keeps an empty command string.
                                    if (intersectingMember.IsItersectingMidleWithMiddle ||
                                        intersectingMember.MemberType == CNCElementType.Host)
                                    {
                                        var cncCommandParam = ParameterUtilsAc.GetParameter(
                                            ElementInfoUtils.GetObjectTypeAsElement(intersectingMember.InstanceElement),
                                                "CNC Command");
                                        if (cncCommandParam != null && cncCommandParam.HasValue)
                                            cncCommand = cncCommandParam.AsString();
                                    }

                                    // On a member that is rotated and not centred in the frame, a
                                    // SERVICE_HOLE connection is skipped entirely.
                                    if (member.IsRotatatedAndNotInFrameCenter() && cncCommand == "SERVICE_HOLE")
                                        continue;
                                    
                                    CNCElement newCncItem = null;
                                    // Both branches pass CncCommand.NONE; the only difference is
                                    // that a blank or whitespace command is replaced by an empty
                                    // string.
                                    if (string.IsNullOrWhiteSpace(cncCommand))
                                    {
                                        newCncItem = new CNCElement(ParentElement, intersectingMember.InstanceElement,
                                            memberType, intersectingMember.CurveOfInstance,
                                            intersectingMember.PointOfInstance, commandType, "",intersectingMember.Tag);
                                    }
                                    else
                                    {
                                        newCncItem = new CNCElement(ParentElement, intersectingMember.InstanceElement,
                                            memberType, intersectingMember.CurveOfInstance,
                                            intersectingMember.PointOfInstance, CncCommand.NONE, cncCommand,intersectingMember.Tag);
                                    }

                                    // Copies the connection metadata found by the intersection
                                    // search, which the command pass later reads for angles, end
                                    // handling and LOG_* cut decisions.
                                    newCncItem.Slope = intersectingMember.Slope;
                                    newCncItem.TypeOfConnection = intersectingMember.TypeOfConnection;
                                    newCncItem.ThisIntersectingMemberConnectsWithEndPoint = intersectingMember.ThisIntersectingMemberConnectsWithEndPoint;
                                    newCncItem.HostMemberConnectsWithEndPoint = intersectingMember.HostMemberConnectsWithEndPoint;
                                    newCncItem.VectorFromConnection = intersectingMember.VectorFromConnection;
                                    newCncItem.IsIntersectingEndWithOther = intersectingMember.IsIntersectingEndWithOther;
                                    dimensionsWitHCommandList.Add(newCncItem);
                                }
                            }
                        }
                    }

                    // Nested service holes checks etc
                    var nestedElements = SubComponentsUtils.GetSubComponents(member.InstanceElement);
                    if (nestedElements != null && nestedElements.Count > 0)
                    {
                        // Removes only entries that are neither FamilyInstance nor have a location
                        // point. The loop below then acts on FamilyInstance entries alone, so any
                        // remaining non-instance entries matter only for the duplicate check
                        // against hosted elements.
                        nestedElements.RemoveAll(x =>
                            !(x is FamilyInstance) && LocationUtils.GetLocationPointPoint(x) == null);
                    }
                    if (nestedElements != null && nestedElements.Count > 0)
                    {
                        foreach (Element nestelem in nestedElements)
                        {
                            if (nestelem is FamilyInstance nestF)
                            {
                                XYZ pointOfInstanceNested = LocationUtils.GetLocationPointPoint(nestF);
                                if (pointOfInstanceNested != null)
                                {
                                    // Projects the holder's point onto the member's unbounded
                                    // curve, so its distance is measured along the member axis
                                    // even when the point sits off the line or past an end. If the
                                    // projection returns null, the raw location point is kept.
                                    var pointOnCurve = ProjectionUtils.GetPointProjected(
                                        CurveUtils.MakeUnbound(member.CurveOfInstance), pointOfInstanceNested);
                                    if (pointOnCurve != null)
                                    {
                                        pointOfInstanceNested = pointOnCurve;
                                    }

                                    string cnccommand = "4";
                                    var cncCommand = ParameterUtilsAc.GetParameter(
                                        ElementInfoUtils.GetObjectTypeAsElement(nestF), "CNC Command");
                                    if (cncCommand != null && cncCommand.HasValue)
                                        cnccommand = cncCommand.AsString();
                                    else if (checkHolderCncCommand)
                                        continue;

                                    // Holders carry no curve, only the projected point, and their
                                    // command string passes through the override delegate.
                                    var newCncItem = new CNCElement(ParentElement, nestF,
                                        CNCElementType.Holder, null, pointOfInstanceNested,
                                        CncCommand.NONE, _hostedDetailCncCommandOverride(cnccommand), "");
                                    dimensionsWitHCommandList.Add(newCncItem);
                                }
                            }
                        }
                    }

                    //hosted elements

                    if (hostedElements != null && hostedElements.Count > 0)
                    {
                        try
                        {
                            // Matches by host id. A hosted instance whose Host is null throws
                            // here, and the inner catch then drops every hosted holder for this
                            // member while keeping the results already gathered.
                            IEnumerable<FamilyInstance> hostedMembers =
                                hostedElements.Where(h => h.Host.Id.IntOrLong() == member.InstanceElement.Id.IntOrLong());

                            if (hostedMembers != null && hostedMembers.Count() > 0)
                            {
                                var nestedFinalHosted = hostedMembers.ToList();

                                nestedFinalHosted.RemoveAll(x => LocationUtils.GetLocationPointPoint(x) == null);

                                // Drops hosted instances that were already handled as nested
                                // sub-components, so the same element is not added twice.
                                if (nestedElements != null && nestedElements.Count > 0)
                                    nestedFinalHosted.RemoveAll(x => nestedElements.Any(n => n.Id.IntOrLong() == x.Id.IntOrLong()));

                                if (nestedFinalHosted != null && nestedFinalHosted.Count > 0)
                                {
                                    foreach (FamilyInstance nestF in nestedFinalHosted)
                                    {
                                        XYZ pointOfInstanceNested = LocationUtils.GetLocationPointPoint(nestF);
                                        if (pointOfInstanceNested != null)
                                        {
                                            var pointOnCurve = ProjectionUtils.GetPointProjected(
                                                CurveUtils.MakeUnbound(member.CurveOfInstance), pointOfInstanceNested);

                                            if (pointOnCurve != null)
                                            {
                                                pointOfInstanceNested = pointOnCurve;
                                            }

                                            string cnccommand = "4";
                                            var cncCommand = ParameterUtilsAc.GetParameter(
                                                ElementInfoUtils.GetObjectTypeAsElement(nestF), "CNC Command");
                                            if (cncCommand != null && cncCommand.HasValue)
                                                cnccommand = cncCommand.AsString();
                                            else if (checkHolderCncCommand)
                                                continue;

                                            var newCncItem = new CNCElement(ParentElement, nestF,
                                                CNCElementType.Holder, null, pointOfInstanceNested,
                                                CncCommand.NONE, _hostedDetailCncCommandOverride(cnccommand), "");
                                            dimensionsWitHCommandList.Add(newCncItem);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            
            return dimensionsWitHCommandList;
        }

        /// <summary>
        /// Hook for the type assigned to each intersecting connection; the base implementation
        /// keeps the type the intersection search set.
        /// </summary>
        public virtual CNCElementType GetCNCElementType(CNCElement intersectingMember)
        {
            return intersectingMember.MemberType;
        }
        /// <summary>
        /// Builds commands for each member in one of two formats. BeamCut produces a
        /// comma-separated string that starts with the beam H value, B value, length and a quantity
        /// of 1, followed by grouped connection commands and a closing P. Every other type produces
        /// zero-padded "distance code" lines from GetCncCommandCodes plus a closing straight cut.
        /// Results are appended to the member's lists, CommandsString is replaced, and any
        /// exception ends processing of the remaining members.
        /// </summary>
        public void CollectTrussFramingElementCommands<T>(List<T> trussMembers,CNCElementType cncElementType = CNCElementType.FramingMember, bool chamferEnds = false) where T : CNCElement
        {
            try
            {
                // Recomputed on every call, so changes to the parent's geometry since construction
                // are picked up before offsets and labels are derived.
                InitDirections();
                if (trussMembers != null &&
                    trussMembers.Count > 0)
                {
                    foreach (var trussMediumMem in trussMembers)
                    {
                        T trussMember = trussMediumMem;
                        var commandsAndDistanceTuple = new List<Tuple<double, string>>();
                        var commandsStrList = new List<string>();
                        var commandsForGroup = new List<string>();
                        string commandsStrList2 = string.Empty;

                        if (cncElementType == CNCElementType.BeamCut)
                        {
                            var beamH = trussMember.InstanceElement.GetBeamH();
                            // Each value is converted from API units with the project document and
                            // formatted without decimals. For example, converted values of 150, 50
                            // and 3000 make the string begin "150,50,3000,1,".
                            beamH = MyUnit.CovertFromApiWithRoundingLengthOnly(beamH, DocHolder.CurrentProjectDocument);
                            commandsStrList2 += beamH.ToStringWithZeroDecimals() + ",";

                            var beamB = trussMember.InstanceElement.GetBeamB();
                            beamB = MyUnit.CovertFromApiWithRoundingLengthOnly(beamB, DocHolder.CurrentProjectDocument);
                            commandsStrList2 += beamB.ToStringWithZeroDecimals() + ",";

                            var length = trussMember.LenghtenedLenght;
                            length = MyUnit.CovertFromApiWithRoundingLengthOnly(length, DocHolder.CurrentProjectDocument);
                            commandsStrList2 += length.ToStringWithZeroDecimals() + ",";

                            commandsStrList2 += 1 + ",";

                            // Converted once so it can be compared against group keys and used as
                            // the distance of P and of the end K.
                            var memberLenghtConverted = MyUnit.CovertFromApiWithRoundingLengthOnly(trussMember.LenghtenedLenght, DocHolder.CurrentProjectDocument);
                            var addCutStart = false;
                            var addCutEnd = false;

                            // Start and end K cuts are possible only when the caller asks for
                            // chamfered ends and the member's type allows added end cuts; each end
                            // then follows its own flag.
                            if (chamferEnds && trussMember.Type_Add_Cut_Ends)
                            {
                                addCutStart = trussMember.Cut_Start_End;
                                addCutEnd = trussMember.Cut_End_End;
                            }

                            // These flags record that something already occupies an end. The
                            // sources are non-log cutting elements found by
                            // AnalyzeLogForAdditionalElementsData, LOG_CTS or LOG_CTE connections,
                            // and a nonzero flange at that end. Any flag that is set suppresses
                            // the K cut at that end.
                            var additionalDataCutStart = false;
                            var additionalDataCutEnd = false;
                            var additionalElementOnHost = false;
                            if (trussMember.ConnectedOtherElements != null && trussMember.ConnectedOtherElements.Count > 0)
                            {
                                AnalyzeLogForAdditionalElementsData(trussMember, ref additionalDataCutStart, ref additionalDataCutEnd,
                                    ref additionalElementOnHost);
                            }
                            try
                            {
                                if (!additionalDataCutStart && !CollectionUtils.IsNullOrEmpty(trussMember.ConnectedElements))
                                {
                                    if (trussMember.ConnectedElements.Any(x => x.TypeOfConnection == CncConnectionType.LOG_CTS))
                                    {
                                        additionalDataCutStart = true;
                                    }
                                }
                            }
                            catch { }
                            try
                            {
                                if (!additionalDataCutEnd && !CollectionUtils.IsNullOrEmpty(trussMember.ConnectedElements))
                                {
                                    if (trussMember.ConnectedElements.Any(x => x.TypeOfConnection == CncConnectionType.LOG_CTE))
                                    {
                                        additionalDataCutEnd = true;
                                    }
                                }
                            }
                            catch { }
                            if (!additionalDataCutStart && !trussMember.flangeStart.IsDoublesEqual(0))
                            {
                                additionalDataCutStart = true;
                            }
                            if (!additionalDataCutEnd && !trussMember.flangeEnd.IsDoublesEqual(0))
                            {
                                additionalDataCutEnd = true;
                            }
                            // Only ever set to true here; a member that had it set from an earlier
                            // call keeps it.
                            if (additionalElementOnHost)
                            {
                                trussMember.AdditionalCutNeeded = additionalElementOnHost;
                            }
                            if (trussMember.ConnectedElements != null && trussMember.ConnectedElements.Count > 0)
                            {
                                // Keys are converted distances from the lengthened start, in
                                // ascending order, so 0 marks the start and memberLenghtConverted
                                // marks the end.
                                var connections = GroupMembers(trussMember, DocHolder.CurrentProjectDocument);
                                if (connections != null && connections.Count > 0)
                                {
                                    // A start K is added only when no connection group sits at
                                    // distance 0, nothing else occupies the start, and a start cut
                                    // was requested.
                                    if (
                                        (!connections.Keys.Any(x => x.IsDoublesEqual(0)) && !additionalDataCutStart) && addCutStart)
                                    {
                                        commandsForGroup.Add(CncCommand.K.ToString());
                                        commandsStrList.Add(CncCommand.K.ToString() + "-0");
                                        commandsStrList2 += commandsStrList.Last() + ",";
                                    }
                                    foreach (var connectedElemKv in connections)
                                    {
                                        string cncCommandStart = "";
                                        // Groups at the start get the prefix S and groups at the
                                        // full length get E; groups in between get no prefix in
                                        // the grouping list.
                                        if (connectedElemKv.Key.IsDoublesEqual(0))
                                            cncCommandStart = "S";
                                        else if (connectedElemKv.Key.IsDoublesEqual(memberLenghtConverted))
                                            cncCommandStart = "E";

                                        var combinedAlllFrontCuts = false;
                                        var combinedAlllEndCuts = false;
                                        // A group counts as uniform when every connection in it
                                        // has the same one of the listed types. For example, a
                                        // group at distance 0 with two LOG_FCB connections adds
                                        // "SA" to the grouping list and "0-A" to the commands.
                                        if (connectedElemKv.Value.All(x => x.TypeOfConnection == CncConnectionType.LOG_FCB) || connectedElemKv.Value.All(x => x.TypeOfConnection == CncConnectionType.LOG_HCB))
                                        {
                                            commandsForGroup.Add(cncCommandStart + CncCommand.A.ToString());
                                            commandsStrList.Add(connectedElemKv.Key.ToStringWithZeroDecimals() + "-" + CncCommand.A.ToString());
                                            commandsStrList2 += commandsStrList.Last() + ",";
                                            combinedAlllEndCuts = true;
                                        }

                                        if (connectedElemKv.Value.All(x => x.TypeOfConnection == CncConnectionType.LOG_FCT) || connectedElemKv.Value.All(x => x.TypeOfConnection == CncConnectionType.LOG_HCT))
                                        {
                                            commandsForGroup.Add(cncCommandStart + CncCommand.V.ToString());
                                            commandsStrList.Add(connectedElemKv.Key.ToStringWithZeroDecimals() + "-" + CncCommand.V.ToString());
                                            commandsStrList2 += commandsStrList.Last() + ",";
                                            combinedAlllFrontCuts = true;
                                        }

                                        // A mixed group adds the combined AV code and its bare
                                        // distance, unless it contains a LOG_CTS or LOG_CTE
                                        // connection. Those connections add nothing here because
                                        // they were already folded into the end flags.
                                        if (!combinedAlllFrontCuts && !combinedAlllEndCuts)
                                        {
                                            if (!connectedElemKv.Value.Any(x => x.TypeOfConnection == CncConnectionType.LOG_CTS) &&
                                                !connectedElemKv.Value.Any(x => x.TypeOfConnection == CncConnectionType.LOG_CTE))
                                            {
                                                commandsForGroup.Add(cncCommandStart + CncCommand.A.ToString() +
                                                                     CncCommand.V.ToString());
                                                commandsStrList.Add(connectedElemKv.Key.ToStringWithZeroDecimals());
                                                commandsStrList2 += commandsStrList.Last() + ",";
                                            }
                                        }
                                    }

                                    // kInt is 1 only when an end cut was requested, no group lies
                                    // at the full length, and nothing else occupies the end.
                                    var kInt = (addCutEnd && !connections.Keys.Any(x => x.IsDoublesEqual(memberLenghtConverted)) && !additionalDataCutEnd) ? 1 : 0;

                                    // P is added after all groups, at the full converted length,
                                    // so in the BeamCut string it always follows the connection
                                    // entries.
                                    commandsForGroup.Add(CncCommand.P.ToString());
                                    commandsStrList.Add(memberLenghtConverted.ToStringWithZeroDecimals() + "-" + CncCommand.P.ToString());
                                    commandsStrList2 += commandsStrList.Last() + ",";
                                    if (kInt != 0)
                                    {
                                        commandsForGroup.Add(CncCommand.K.ToString());
                                        commandsStrList.Add(memberLenghtConverted.ToStringWithZeroDecimals() + "-" + CncCommand.K.ToString());
                                        commandsStrList2 += commandsStrList.Last() + ",";
                                    }
                                }
                                else
                                {
                                    // Reached when GroupMembers returns null or an empty
                                    // dictionary, including after its own exception; the member is
                                    // then treated as having no connections.
                                    if (
(!additionalDataCutStart && addCutStart))
                                    {
                                        commandsForGroup.Add(CncCommand.K.ToString());
                                        commandsStrList.Add(CncCommand.K.ToString() + "-0");
                                        commandsStrList2 += commandsStrList.Last() + ",";
                                    }
                                    commandsForGroup.Add(CncCommand.P.ToString());
                                    commandsStrList.Add(memberLenghtConverted.ToStringWithZeroDecimals() + "-" + CncCommand.P.ToString());
                                    commandsStrList2 += commandsStrList.Last() + ",";
                                    if (!additionalDataCutEnd && addCutEnd)
                                    {
                                        commandsForGroup.Add(CncCommand.K.ToString());
                                        commandsStrList.Add(memberLenghtConverted.ToStringWithZeroDecimals() + "-" + CncCommand.K.ToString());
                                        commandsStrList2 += commandsStrList.Last() + ",";
                                    }
                                }
                            }
                            else
                            {
                                if (
(!additionalDataCutStart && addCutStart))
                                {
                                    commandsForGroup.Add(CncCommand.K.ToString());
                                    commandsStrList.Add(CncCommand.K.ToString() + "-0");
                                    commandsStrList2 += commandsStrList.Last() + ",";
                                }
                                commandsForGroup.Add(CncCommand.P.ToString());
                                commandsStrList.Add(memberLenghtConverted.ToStringWithZeroDecimals() + "-" + CncCommand.P.ToString());
                                commandsStrList2 += commandsStrList.Last() + ",";
                                if (!additionalDataCutEnd && addCutEnd)
                                {
                                    commandsForGroup.Add(CncCommand.K.ToString());
                                    commandsStrList.Add(memberLenghtConverted.ToStringWithZeroDecimals() + "-" + CncCommand.K.ToString());
                                    commandsStrList2 += commandsStrList.Last() + ",";
                                }
                            }

                            // Terminates the BeamCut record, so records from several members can
                            // be told apart in CommandsString.
                            commandsStrList2 += ";";
                        }
                        else
                        {
                            // In this branch the second argument is always false, because BeamCut
                            // members never reach it. The lengthening values it computes feed
                            // LengthenLine and the straight-cut length below.
                            trussMember.CollectLengheningData(
                                ParentElement is HostObject,
                                cncElementType == CNCElementType.BeamCut);
                            if (trussMember.ConnectedElements != null && trussMember.ConnectedElements.Count > 0)
                            {
                                var framingStartPoint = CurveUtils.GetEndPoint(trussMember.CurveOfInstance, 0);
                                var framingEndPoint = CurveUtils.GetEndPoint(trussMember.CurveOfInstance, 1);
                                var framingMemberVector = VectorUtils.GetVector(
                                    framingStartPoint,
                                    framingEndPoint);
                                var framingMemberVectorIsStraight = !framingMemberVector.IsVertical() && !framingMemberVector.IsHorizontal();

                                // Moves the two points outward by startLenght and endLenght, so
                                // every later distance is measured from the lengthened start, not
                                // the curve's own start.
                                CurveUtils.LengthenLine(ref framingStartPoint, ref framingEndPoint,
                                    trussMember.startLenght,
                                    trussMember.endLenght);
                                // The sorted order is stored back on the member, so the
                                // connections are processed, and kept, in order of distance from
                                // the lengthened start.
                                trussMember.ConnectedElements = trussMember.ConnectedElements.OrderBy(x =>
                                    x.PointOfInstance.DistanceTo(framingStartPoint)).ToList();
                                foreach (var intersectingMember in trussMember.ConnectedElements)
                                {
                                    try
                                    {
                                        double dist =
                                            intersectingMember.PointOfInstance.DistanceTo(framingStartPoint);

                                        var startFaceOffest = 0.0;
                                        var endFaceOffest = 0.0;

                                        try
                                        {
                                            var connectorVector =
                                                intersectingMember.InstanceElement.GetVectorOfElementLocationLine();

                                            // For end-to-end and end-to-middle connections, the
                                            // connector vector is reversed when the connection
                                            // point lies nearer the connector curve's end than its
                                            // start, so the measured angle does not depend on how
                                            // that curve was drawn.
                                            if ((intersectingMember.TypeOfConnection.IsEndToEndConnection() || intersectingMember.TypeOfConnection.IsEndPointToMiddleConnection()) && intersectingMember.PointOfInstance.DistanceTo(CurveUtils.GetEndPoint(intersectingMember.CurveOfInstance, 0)) > intersectingMember.PointOfInstance.DistanceTo(CurveUtils.GetEndPoint(intersectingMember.CurveOfInstance, 1)))
                                            {
                                                connectorVector = connectorVector.Negate();
                                            }


                                            var angle = AngleUtils.GetRealAngle(framingMemberVector, connectorVector);
                                            var endAngle = angle;
                                            // For middle-to-middle connections the vector is
                                            // always reversed, but only one of the two angles is
                                            // recomputed, chosen by the member's facing
                                            // orientation. The start and end faces therefore use
                                            // the two opposite angles.
                                            if (intersectingMember.TypeOfConnection.IsMiddleToMiddleConnection())
                                            {
                                                if (trussMember.InstanceElement.FacingOrientation.DotProduct(connectorVector) > 0)
                                                {
                                                    connectorVector = connectorVector.Negate();
                                                    endAngle = AngleUtils.GetRealAngle(framingMemberVector, connectorVector);
                                                }
                                                else
                                                {
                                                    connectorVector = connectorVector.Negate();
                                                    angle = AngleUtils.GetRealAngle(framingMemberVector, connectorVector);
                                                }
                                            }
                                            
                                            // Offsets are applied only when the angle is not a
                                            // multiple of π/2. For example, at π/4 the remainder
                                            // is π/4, tan is 1, and the start offset equals
                                            // GetFaceOffset(); at π/2 the remainder is 0 and both
                                            // offsets stay 0.
                                            if ((angle % (Math.PI / 2)) > 0.001)
                                            {
                                                startFaceOffest = trussMember.GetFaceOffset() / DoubleUtilities.SafeTan(angle);
                                                endFaceOffest = trussMember.GetCutOffset() / DoubleUtilities.SafeTan(endAngle);
                                            }

                                            // With SimpleLog export only the start face offset is
                                            // kept.
                                            if (CncExportType == CncType.SimpleLog)
                                            {
                                                endFaceOffest = 0;
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                        }

                                        // Returns (distance in API units, code) pairs for this
                                        // connection, measured on the lengthened line and adjusted
                                        // by the two face offsets.
                                        var konectionTuple = trussMember.GetCncCommandCodes(GetCncCommandInfo,
                                            intersectingMember,
                                            dist,
                                            framingStartPoint.DistanceTo(framingEndPoint),
                                            framingStartPoint,
                                            framingEndPoint,
                                            startFaceOffest,
                                            endFaceOffest,
                                            LeftDirection,
                                            UpDirection,CncExportType,_analyzeCuts);
                                        foreach (var connetionCommandAndDist in konectionTuple)
                                        {
                                            // Each distance is converted, rounded to a whole
                                            // number and zero-padded to five digits. For example,
                                            // 1234.6 becomes "01235 code".
                                            dist = MyUnit.CovertFromApiWithRoundingLengthOnly(connetionCommandAndDist.Item1,
                                            DocHolder.CurrentProjectDocument);
                                            dist = Math.Round(dist);
                                            var command = dist.ToString("00000") + " " + connetionCommandAndDist.Item2;
                                            commandsStrList.Add(command);
                                            commandsStrList2 += command + ";";
                                        }
                                        // The raw pairs stay in API units, because the file
                                        // writers do their own unit conversion and rounding.
                                        commandsAndDistanceTuple.AddRange(konectionTuple);
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }

                            // Adds a straight cut at the full lengthened length (curve length plus
                            // both extensions), unless the command info has a blank code.
                            try
                            {
                                var straightCutCommandCode = GetCncCommandInfo(CncCommand.Straight_Cut).CommandCode;
                                if (!string.IsNullOrWhiteSpace(straightCutCommandCode))
                                {
                                    var startingFMLength = trussMember.CurveOfInstance.Length + trussMember.startLenght +
                                                         trussMember.endLenght;
                                    startingFMLength = MyUnit.CovertFromApiWithRoundingLengthOnly(startingFMLength,
                                        DocHolder.CurrentProjectDocument);
                                    startingFMLength = Math.Round(startingFMLength);
                                    var command = startingFMLength.ToString("00000") + " " + straightCutCommandCode;
                                    commandsStrList.Add(command);
                                    commandsStrList2 += command + ";";
                                    commandsAndDistanceTuple.Add(new Tuple<double,string>(trussMember.CurveOfInstance.Length + trussMember.startLenght +
                                                                 trussMember.endLenght, straightCutCommandCode));
                                    
                                }
                            }
                            catch (Exception e)
                            {
                            }
                            // Sorting happens before Distinct. Because of the five-digit padding,
                            // sorting the strings orders them by distance for values below 100000,
                            // and exact duplicates are then removed. RawCommandsAndDistances is
                            // not deduplicated here.
                            commandsStrList.Sort();
                            commandsStrList = commandsStrList.Distinct().ToList();
                        }

                        // The lists are appended to, so running the pass twice on the same member
                        // duplicates its entries; only CommandsString is replaced.
                        trussMember.CommandsForGrouping.AddRange(commandsForGroup);
                        trussMember.Commands.AddRange(commandsStrList);
                        trussMember.RawCommandsAndDistances.AddRange(commandsAndDistanceTuple);
                        trussMember.CommandsString = commandsStrList2;
                    }


                }
            }
            catch (Exception e)
            {
            }
        }

        #region privateMethods
        
        /// <summary>
        /// For a HostObject parent, all three vectors come from the host utilities. Otherwise the
        /// parent's location line crossed with Z gives LeftDirection, Z is up, and Normal is Left ×
        /// Up, normalized. On an exception the vectors keep their previous values.
        /// </summary>
        private void InitDirections()
        {
            try
            {


                if (ParentElement is HostObject)
                {
                    LeftDirection = HostObjectUtilities.GetHostObjectStartToEndDirectionFraming(ParentElement as HostObject);
                    UpDirection = HostObjectUtilities.GetHostObjectBottomToTopVector(ParentElement as HostObject);
                    Normal = HostObjectUtilities.GetHostObjectNormal(ParentElement as HostObject);
                }
                else
                {
                    LeftDirection = LocationUtils.GetVectorOfElementLocationLine(ParentElement).CrossProduct(XYZ.BasisZ);
                    UpDirection = XYZ.BasisZ;
                    Normal = LeftDirection.CrossProduct(UpDirection).Normalize();
                }

            }
            catch (Exception e)
            {
                
            }
        }
        #endregion

        #region export

        /// <summary>
        /// Dispatches on CncExportDestination. The file layout is chosen by the cncType argument,
        /// not by the CncExportType field, and defaults to SimpleLog. A null or empty list does
        /// nothing. File writers may rewrite filePath, and the caller sees the final path.
        /// </summary>
        public void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType = CncType.SimpleLog) where T : CNCElement
        {
            if (trussMembers != null &&
                trussMembers.Count > 0)
            {
                if (CncExportDestination == TypeOfCncExport.CommentsParameter)
                {
                    // All comment writes share one transaction, which is committed after the last
                    // member.
                    DocHolder.StartTransaction("Export CNC");
                    foreach (var trussMediumMem in trussMembers)
                    {
                        T trussMember = trussMediumMem;
                        trussMember.InstanceElement.SetParameterValue(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, trussMember.CommandsString);
                    }
                    DocHolder.CommitTransaction(false, false);
                }
                else if (CncExportDestination == TypeOfCncExport.File)
                {

                    if (cncType == CncType.HowickMetroll)
                    {
                        ExportDataToFileHowick(trussMembers, ref filePath, exportFolderName, cncType);
                    }
                    else if (cncType == CncType.PinacleX5)
                    {
                        ExportDataToFilePinacleX5(trussMembers, ref filePath, exportFolderName, cncType);
                    }
                    else if (cncType == CncType.MetCon)
                    {
                        ExportDataToFileMetCon(trussMembers, ref filePath, exportFolderName, cncType);
                    }
                    else if(cncType == CncType.ScotSim)
                    {
                        // This type uses the same two-file DEL writer as the branch above.
                        ExportDataToFileMetCon(trussMembers, ref filePath, exportFolderName, cncType);
                    }
                    else
                    {
                        ExportDataToFile(trussMembers, ref filePath, exportFolderName, cncType);
                    }

                }
                else if (CncExportDestination == TypeOfCncExport.CalculateScrews)
                {
                    ExportCalculateSrews(trussMembers);
                }

            }


        }

        /// <summary>
        /// For each member, counts the commands containing SCREW_COUNT, scales the count by the
        /// type's Screw Calculation Parameter (zero counts as 1), and writes the result to FM
        /// Number of Screws, or to FM Number of Connectors when the first parameter is absent. For
        /// example, 3 commands with a factor of 1.5 give 4.5, which Convert.ToInt32 rounds to 4.
        /// </summary>
        public void ExportCalculateSrews<T>(List<T> trussMembers) where T : CNCElement
        {
            DocHolder.StartTransaction("Export CNC");
            foreach (var trussMediumMem in trussMembers)
            {
                T trussMember = trussMediumMem;
                var screwCount = 0;
                try
                {
                    screwCount = trussMember.Commands.FindAll(x => x.Contains("SCREW_COUNT")).Count;
                    ScrewCountCoeficient = trussMember.InstanceElement.Symbol.GetParameterValueAsDoubleNotNullable("Screw Calculation Parameter");
                    if (ScrewCountCoeficient == 0)
                    {
                        ScrewCountCoeficient = 1;
                    }


                    // If reading the factor throws, the catch leaves screwCount at the unscaled
                    // count, and that value is still written below.
                    screwCount = Convert.ToInt32(screwCount * ScrewCountCoeficient);
                }
                catch (Exception e)
                {
                }

                if (trussMember.InstanceElement.GetParameter("FM Number of Screws") != null)
                {
                    trussMember.InstanceElement.SetParameterValue("FM Number of Screws", screwCount);
                }
                else
                {
                    trussMember.InstanceElement.SetParameterValue("FM Number of Connectors", screwCount);
                }

                
            }

            DocHolder.CommitTransaction(false, false);
        }
        /// <summary>
        /// Plain text writer. A header of the folder name and the parent's type and sort mark is
        /// written only when the file is new or opened for Create. Then each member is written
        /// either as one SimpleLog line of its CommandsString or as a title line followed by its
        /// Commands, each indented three spaces. Unlike two of the other writers, this one leaves a
        /// None format unchanged and overwrites the file.
        /// </summary>
        private void ExportDataToFile<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
        {
                 
            var filemode = FileMode.Create;

            if (exportFileFormat == CncExportFileFormat.OneCSVFile || exportFileFormat == CncExportFileFormat.TwoCSVFiles)
            {
                // filePath is a ref parameter, so the caller receives the .csv path actually
                // written.
                filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath))+ ".csv";
            }
            if (exportFileFormat == CncExportFileFormat.OneCSVFile)
            {
                filemode = FileMode.Append;
            }

            // Checked before the FileStream is opened, because opening in Append or Create mode
            // creates the file.
            var fileExists = File.Exists(filePath);
            using (var fileStream = new FileStream(filePath, filemode))
            {
                using (var sw = new StreamWriter(fileStream))
                {
                    // In append mode the header appears only when the file did not exist yet, so
                    // several collections appended to one file share a single header.
                    if (!fileExists || filemode == FileMode.Create)
                    {
                        sw.WriteLine(exportFolderName);
                        if (!string.IsNullOrWhiteSpace(Framing_Member_Type))
                        {
                            sw.WriteLine(" " + Framing_Member_Type + " " + FM_SortMark);
                        }
                        else
                        {
                            sw.WriteLine(" " + FM_SortMark);
                        }
                    }

                    foreach (var trussMediumMem in trussMembers)
                    {
                        T trussMember = trussMediumMem;
                        // SimpleLog members need only a non-blank CommandsString; other types need
                        // a sort mark and at least one command.
                        if ((trussMember != null && !string.IsNullOrWhiteSpace(trussMember.FM_SortMark) &&
                            trussMember.Commands != null && trussMember.Commands.Count > 0) || (cncType == CncType.SimpleLog && !string.IsNullOrWhiteSpace(trussMember.CommandsString)))
                        {
                            if (cncType == CncType.SimpleLog)
                            {
                                sw.WriteLine("  " + trussMember.FM_SortMark + "," + trussMember.CommandsString);
                            }
                            else
                            {
                                sw.WriteLine("  " + trussMember.FramingMemberType + " " + trussMember.FM_SortMark + " " + trussMember.InstanceElement.Symbol.Name);
                                foreach (var command in trussMember.Commands)
                                {
                                    sw.WriteLine("   " + command);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Writes the project file name as a header when the file is new or recreated. Then, for
        /// each member that has a sort mark and raw commands, it writes a settings line followed by
        /// one " code,distance" line per command, in ascending distance and rounded to one decimal.
        /// A None format is turned into OneCSVFile, so this writer appends by default.
        /// </summary>
        private void ExportDataToFilePinacleX5<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
        {
            var space = " ";
            var comma = ",";
            var cncCommmandFormat = "{0}{1}{2}{3}";
            if (exportFileFormat == CncExportFileFormat.None)
            {
                exportFileFormat = CncExportFileFormat.OneCSVFile;
            }
            var filemode = FileMode.Create;

            if (exportFileFormat == CncExportFileFormat.OneCSVFile || exportFileFormat == CncExportFileFormat.TwoCSVFiles)
            {
                filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + ".csv";
            }
            if (exportFileFormat == CncExportFileFormat.OneCSVFile)
            {
                filemode = FileMode.Append;
            }

              
            var fileExists = File.Exists(filePath);
            using (var fileStream = new FileStream(filePath, filemode))
            {
                 
                using (TextWriter writer = new StreamWriter(fileStream))
                {
                    if (!fileExists || filemode == FileMode.Create)
                    {
                        writer.WriteLine(DocHolder.CurrentProjectFileNameWithoutExtension);
                    }

                    var comparerTuple = new TupleDoubleStringComparer();
                    var firstElementVector = ParentElement.GetVectorOfElementLocationLine();

                    foreach (var trussMediumMem in trussMembers)
                    {
                        T trussMember = trussMediumMem;

                        
                        if (trussMember != null && !string.IsNullOrWhiteSpace(trussMember.FM_SortMark) &&
                           trussMember.RawCommandsAndDistances != null && trussMember.RawCommandsAndDistances.Count > 0)
                        {
                            
                            // The settings text after the sort mark is written unchanged for every
                            // member.
                            writer.WriteLine(trussMember.FM_SortMark + comma + "IN=0 CU=0 GA=0 PR=0 PA=0 QT=0 MM=0 DE=0 X1=0 Y1=2 X2=0 Y2=0 HI=0");

                            // Plates and studs with a nonzero cut angle get an End_Truss command
                            // at its DimensionFromStartEnd from the start and/or from the end.
                            // These are added to the stored list, so they persist on the member
                            // after the export.
                            if (trussMember.MemberType.IsPlate() || trussMember.MemberType.IsStud())
                            {
                                if (trussMember.InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_START) != 0)
                                {
                                    var command = GetCncCommandInfo(CncCommand.End_Truss);
                                    trussMember.RawCommandsAndDistances.Add(new Tuple<double, string>(command.DimensionFromStartEnd, command.CommandCode));
                                           
                                }
                                if (trussMember.InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_END) != 0)
                                {
                                    var command = GetCncCommandInfo(CncCommand.End_Truss);
                                    trussMember.RawCommandsAndDistances.Add(new Tuple<double, string>(trussMember.memberLenght - command.DimensionFromStartEnd, command.CommandCode));
                                }

                            }
                            // Sorting by distance comes before the comparer-based Distinct, and
                            // the result replaces the member's list.
                            trussMember.RawCommandsAndDistances = trussMember.RawCommandsAndDistances.OrderBy(x=>x.Item1).Distinct(comparerTuple).ToList();
                            var cannonItems = new List<string>();
                            foreach (var konectionTuple in trussMember.RawCommandsAndDistances)
                            {
                                var dist = MyUnit.CovertFromApiWithRoundingLengthOnly(konectionTuple.Item1,
                                    DocHolder.CurrentProjectDocument);
                                dist = Math.Round(dist,1);
                                var commandAsString = string.Format(cncCommmandFormat, space, konectionTuple.Item2, comma, dist);

                                cannonItems.Add(commandAsString);
                            }

                            // A second Distinct runs on the formatted strings, which collapses
                            // commands that became identical after rounding to one decimal.
                            cannonItems = cannonItems.Distinct().ToList();

                            cannonItems.ForEach(x =>
                            {
                                writer.WriteLine(x);
                            });
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Writes UNIT, PROFILE and FRAMESET header lines when the file is new or recreated. Then
        /// each member becomes a single line: COMPONENT, sort mark, label, quantity 1 and length,
        /// followed by ",code,distance" pairs sorted by distance. A member with an empty command
        /// list still gets its COMPONENT line, because only a null list is excluded.
        /// </summary>
        private void ExportDataToFileHowick<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
        {
            if (exportFileFormat == CncExportFileFormat.None)
            {
                exportFileFormat = CncExportFileFormat.OneCSVFile;
            }
            var filemode = FileMode.Create;
             
            if (exportFileFormat == CncExportFileFormat.OneCSVFile || exportFileFormat == CncExportFileFormat.TwoCSVFiles)
            {
                filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + ".csv";
            }
            if (exportFileFormat == CncExportFileFormat.OneCSVFile )
            {
                filemode = FileMode.Append;
            }

            var fileExists = File.Exists(filePath);

            var comma = ",";

            using (var fileStream = new FileStream(filePath, filemode))
            {
                using (TextWriter writer = new StreamWriter(fileStream))
                {
                    int decimalPlaces = 1;
                    var documentRoundUnit = UnitTypeId.Millimeters;
                    var documentUnitName = "MILLIMETRE";
                    // An imperial document switches output to inches with three decimals; any
                    // other display unit gives millimetres with one decimal.
                    if (DocumentUtils.GetDocumentDisplayUnits(DocHolder.CurrentProjectDocument) == DisplayUnit.IMPERIAL)
                    {
                        decimalPlaces = 3;
                        documentRoundUnit = UnitTypeId.Inches;
                        documentUnitName = "INCH";
                    }
                    if (!fileExists || filemode == FileMode.Create)
                    {
                        writer.WriteLine("UNIT" + comma + documentUnitName);
                        writer.WriteLine("PROFILE" + comma + "DEFAULT_PROFILE");
                        // The frameset is named by the parent's sort mark and the project number.
                        writer.WriteLine(string.Format("FRAMESET" + comma + "{0}" + comma + "{1}", FM_SortMark, DocHolder.GetProjectNumber()));
                    }

                    var comparerTuple = new TupleDoubleStringComparer();
                    // Labels are compared against the host's start-to-end direction when the
                    // parent has a host, otherwise against the parent's own location line.
                    var firstElementVector = GetLeftToRightVectorOfParentElement(ParentElement);

                    foreach (var trussMediumMem in trussMembers)
                    {
                        T trussMember = trussMediumMem;


                        if (trussMember != null && !string.IsNullOrWhiteSpace(trussMember.FM_SortMark) &&
                           trussMember.RawCommandsAndDistances != null)
                        {
                            // For example, a length of 2400.04 mm is written as 2400, and a
                            // command at 35.26 mm is written as ",code,35.3".
                            var length = MyUnit.CovertFromAPI(documentRoundUnit, trussMember.memberLenght);
                            length = Math.Round(length,decimalPlaces);
                            var labelStr = GetLabel(trussMember, firstElementVector, false);
                            writer.Write(string.Format("COMPONENT" + comma + "{0}" + comma + "{1}" + comma + "{2}" + comma + "{3}", trussMember.FM_SortMark,
                                labelStr, "1", length));

                            if (trussMember.MemberType.IsPlate() || trussMember.MemberType.IsStud())
                            {
                                if (trussMember.InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_START) != 0)
                                {
                                    var command = GetCncCommandInfo(CncCommand.End_Truss);
                                    trussMember.RawCommandsAndDistances.Add(new Tuple<double, string>(command.DimensionFromStartEnd, command.CommandCode));

                                }
                                if (trussMember.InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_END) != 0)
                                {
                                    var command = GetCncCommandInfo(CncCommand.End_Truss);
                                    trussMember.RawCommandsAndDistances.Add(new Tuple<double, string>(trussMember.memberLenght - command.DimensionFromStartEnd, command.CommandCode));
                                }

                            }
                            trussMember.RawCommandsAndDistances = trussMember.RawCommandsAndDistances
                                .OrderBy(x => x.Item1).Distinct(comparerTuple).ToList();
                            var cannonItems = new List<string>();
                            foreach (var konectionTuple in trussMember.RawCommandsAndDistances)
                            {
                                var dist = MyUnit.CovertFromAPI(documentRoundUnit,
                                    konectionTuple.Item1);
                                dist = Math.Round(dist,decimalPlaces);
                                cannonItems.Add(comma + konectionTuple.Item2 + comma + dist.ToString());
                            }

                            cannonItems = cannonItems.Distinct().ToList();

                            // All pairs go on the COMPONENT line itself; the line is ended only
                            // after the last pair.
                            cannonItems.ForEach(x => { writer.Write(x); });

                            writer.Write(writer.NewLine);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prefers the framing direction of the parent's host object and falls back to the parent's
        /// own location line when there is none.
        /// </summary>
        public static XYZ GetLeftToRightVectorOfParentElement(Element parent)
        {
            HostObject host = parent.GetParentHostObject();
            if (host != null)
            {
                return host.GetHostObjectStartToEndDirectionFraming();
            }
            else
            {
                return parent.GetVectorOfElementLocationLine();
            }
        }
        /// <summary>
        /// Writes the _ORD.DEL file first, which rewrites filePath, and then appends part lines to
        /// a _PRT.DEL file beside it. Each command becomes the line: quoted tag, length in decimal
        /// inches, "R", code, 0, distance, F. Both files are only ever appended to and have no
        /// header, so repeated exports accumulate lines. On return, filePath points to the _PRT.DEL
        /// file.
        /// </summary>
        private void ExportDataToFileMetCon<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
        {
            var pathToDelete = filePath;
            ExportDataToFileMetConORD(trussMembers,ref filePath,exportFolderName,cncType);
            var filemode = FileMode.Append;

            // The file name is taken from the path saved before the ORD call, so the result is
            // name_PRT.DEL rather than name_ORD_PRT.DEL.
            filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(pathToDelete)) + "_PRT.DEL";

            var comma = ",";
            using (var fileStream = new FileStream(filePath, filemode))
            {
                using (TextWriter writer = new StreamWriter(fileStream))
                {
                    var comparerTuple = new TupleDoubleStringComparer();
                    var firstElementVector = ParentElement.GetVectorOfElementLocationLine();
                    var uni = GetMetConUnitRound();
                    foreach (var trussMediumMem in trussMembers)
                    {
                        T trussMember = trussMediumMem;
                            
                        if (trussMember != null && !string.IsNullOrWhiteSpace(_elementIdentityFormatter(trussMember,string.Empty)) &&
                            trussMember.RawCommandsAndDistances != null && trussMember.RawCommandsAndDistances.Count > 0)
                        {
                            var length = MyUnit.ConvertFromInternalUnitsToDecimalInches(trussMember.memberLenght);
                            length = Math.Round(length,uni);
                            // Every qualifying member gets this fixed pair before sorting. It is
                            // added to the member's stored list, so it stays there after the
                            // export.
                            trussMember.RawCommandsAndDistances.Add(new Tuple<double, string>(0.32808399, "7"));
                            trussMember.RawCommandsAndDistances = trussMember.RawCommandsAndDistances
                                .OrderBy(x => x.Item1).Distinct(comparerTuple).ToList();
                            var cannonItems = new List<string>();
                            foreach (var konectionTuple in trussMember.RawCommandsAndDistances)
                            {
                                var dist = MyUnit.ConvertFromInternalUnitsToDecimalInches(
                                    konectionTuple.Item1);
                                dist = Math.Round(dist, uni);
                                // For example, tag A1, length 96.125 and code 3 at 12.5 give the
                                // line "A1",96.125,"R",3,0,12.5,F.
                                var commandOfmember = konectionTuple.Item2 + comma + "0" + comma + dist.ToString();
                                cannonItems.Add(commandOfmember);
                            }

                            var elementTag = "\"" +_elementIdentityFormatter(trussMember,string.Empty)  + "\"";
                            cannonItems = cannonItems.Distinct().ToList();
                            foreach (var commandAndValue in cannonItems)
                            {
                                writer.WriteLine(string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}", elementTag, comma, length, comma, "\"R\"", comma, commandAndValue, comma, "F"));
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both DEL files round inch values to three decimals.
        /// </summary>
        private int GetMetConUnitRound()
        {
            return 3;
        }
        /// <summary>
        /// Appends one record per member to name_ORD.DEL. Each record has fourteen values plus two
        /// trailing empty fields. The group, length, material, type, full identity and descriptive
        /// name are replaced for every member; the remaining values keep their initial text for
        /// every row. Members with a blank "FULL" identity or no raw commands are skipped.
        /// </summary>
        private void ExportDataToFileMetConORD<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
        {
            var filemode = FileMode.Append;

            filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + "_ORD.DEL";

            var comma = ",";
            // The ",," appended after the fourteenth value gives every row two empty trailing
            // fields.
            var headerline1Format = "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13}" + ",,";
            var firstNameGroup = "SWAH-S08-Floor 4";//first element tag
            var differsentGroups = "1"; //second element tag
            var nameHeaderQuantity = "1"; //quantity --- always 1
            var nameHeaderdimension = "lenght";// dimension
            var name3  = "materialOfBeam"; // material name
            var name4  = "\"\"";// Description
            var name5  = "typeName";// type
            var name6  = "SWAH-S08-Floor 4-C1";
            var name7  = "\"R\"";// "F" frame "R" roof
            var name8  = "\"\"";// Buildup comments
            var name9  = "SWAH-S08-Floor 4-C1";
            var name10  = "\"\"";
            var name11  = "\"\"";
            var name12  = "\"\"";

            using (var fileStream = new FileStream(filePath, filemode))
            {
                using (TextWriter writer = new StreamWriter(fileStream))
                {
                    var comparerTuple = new TupleDoubleStringComparer();
                    var uni = GetMetConUnitRound();

                    var levelName = ParentElement.GetMark();
                    foreach (var trussMediumMem in trussMembers)
                    {
                        T trussMember = trussMediumMem;

                        if (trussMember != null && !string.IsNullOrWhiteSpace(_elementIdentityFormatter(trussMember,"FULL")) &&
                            trussMember.RawCommandsAndDistances != null && trussMember.RawCommandsAndDistances.Count > 0)
                        {
                            var length = MyUnit.ConvertFromInternalUnitsToDecimalInches(trussMember.memberLenght);
                            length = Math.Round(length,uni);

                            nameHeaderdimension = length.ToString();
                                

                            // Material and type names are wrapped in quotes; a member without a
                            // material writes an empty quoted field.
                            name5 = "\"" + trussMember.InstanceElement.GetObjectType().Name + "\"";
                            var mat = trussMember.InstanceElement.GetFirstMaterialOfElement();
                            if (mat != null)
                            {
                                name3 = "\"" + mat.Name + "\"";
                            }
                            else
                            {
                                name3 = "\"\"";
                            }

                            var name = _elementIdentityFormatter(trussMember,"FULL");
                            name6 = "\"" + name + "\"";
                            // Combines the parent's mark, the member's full identity and the
                            // project's organization name, separated by spaces.
                            name9 = "\"" + levelName + " " + name + " " + DocHolder.ProjectInformation.OrganizationName + "\"";
                            firstNameGroup = "\"" +_elementIdentityFormatter(trussMember,"FIRST") + "\"";
                            writer.WriteLine(string.Format(headerline1Format, firstNameGroup,
                                differsentGroups, nameHeaderQuantity, nameHeaderdimension, name3, name4, name5,
                                name6, name7, name8, name9, name10, name11, name12));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Starts from LABEL_INV, or LABEL_NRM when the effective inverse flag is set; an Inverse
        /// Label parameter flips that flag. The result switches to the other label when the
        /// member's reversed location × facing vector differs from the host direction ×
        /// UpDirection. For example, with no parameter and unequal vectors, LABEL_INV becomes
        /// LABEL_NRM. If the vector math throws, the starting label is returned.
        /// </summary>
        public string GetLabel(CNCElement member, XYZ vecOfHostElementLocationLine, bool isInverseLabels)
        {
            var labelINV = "LABEL_INV";
            var labelNorm = "LABEL_NRM";
            if (member.InstanceElement.GetParameterValueAsBooleanNotNullableInstanceOrType("Inverse Label"))
            {
                isInverseLabels = !isInverseLabels;
            }
            var labelStr = isInverseLabels ? labelNorm : labelINV;
            try
            {
                var NormalOfFMSortMark1 = vecOfHostElementLocationLine.CrossProduct(UpDirection);
                if (!VectorUtils.IsVectorsEqual(
                        member.InstanceElement.GetVectorOfElementLocationLine().CrossProduct(
                            member.InstanceElement.FacingOrientation).Negate(), NormalOfFMSortMark1))
                {
                    labelStr = isInverseLabels ? labelINV : labelNorm;
                }
            }
            catch
            {
            }

            return labelStr;
        }
        #endregion

        #region  additional

        /// <summary>
        /// A View parent yields its name, a null parent yields an empty string, and any other
        /// element goes through GetFM_SortMark with the id fallback enabled.
        /// </summary>
        public static string Get_FMSortMark(Element parentElement)
        {
            if (parentElement != null)
            {
                if (parentElement is View)
                {
                    return parentElement.Name;
                }
                else
                {
                    return GetFM_SortMark(parentElement, true);
                }
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// For a HostObject the FM SortMark parameter value is replaced by the element's mark. When
        /// the result is blank and returnIdOnEmpty is set, the element id is used as text. Any
        /// exception returns an empty string.
        /// </summary>
        public static string GetFM_SortMark(Element host, bool returnIdOnEmpty = true)
        {
            try
            {


                var sortMark = host.GetParameterValueString("FM SortMark");
                if (host != null && host is HostObject)
                {
                    sortMark = host.GetMark();
                }

                if (string.IsNullOrWhiteSpace(sortMark) && returnIdOnEmpty)
                {
                    sortMark = host.Id.IntOrLong().ToString();
                }
                return sortMark;
            }
            catch
            {
                
            }
            return string.Empty;
        }

        /// <summary>
        /// Falls back to the element id as text when the mark is blank.
        /// </summary>
        public static string GetMarkOrId(Element host)
        {
            string sortMark = host.GetMark();
            if (string.IsNullOrWhiteSpace(sortMark))
            {
                sortMark = host.Id.IntOrLong().ToString();
            }

            return sortMark;
        }

        /// <summary>
        /// Same fallback rule as GetMarkOrId, applied to the CNC Part Name parameter.
        /// </summary>
        public static string GetCNCPartNameOrId(Element elem)
        {
            string sortMark = elem.GetParameterValueString("CNC Part Name");
            if (string.IsNullOrWhiteSpace(sortMark))
            {
                sortMark = elem.Id.IntOrLong().ToString();
            }

            return sortMark;
        }

        /// <summary>
        /// Same fallback rule, applied to the CNC Part Number parameter.
        /// </summary>
        public static string GetCNCPartNumberOrId(Element elem)
        {
            string sortMark = elem.GetParameterValueString("CNC Part Number");
            if (string.IsNullOrWhiteSpace(sortMark))
            {
                sortMark = elem.Id.IntOrLong().ToString();
            }

            return sortMark;
        }
        
        /// <summary>
        /// Returns the parameter value as read, with no id fallback.
        /// </summary>
        public static string GetCNCPartName(Element elem)
        {
            return elem.GetParameterValueString("CNC Part Name");
        }

        public static string GetCNCPartNumber(Element elem)
        {
            return elem.GetParameterValueString("CNC Part Number");
        }

        protected string GetCncExportTypeAsString()
        {
            if (CncExportType == CncType.HowickV2)
            {
                return CncType.Howick.ToString();
            }
            else
            {
                return CncExportType.ToString();
            }
        }
        
        /// <summary>
        /// Forwards unchanged, so the result is the project information Name.
        /// </summary>
        public static string GetProjectNameOrId(Element element)
        {
            return GetProjectName(element);
        }

        public static string GetProjectName(Element element)
        {
            return element.Document.ProjectInformation.Name;
        }

        /// <summary>
        /// Forwards unchanged, so the result is the project information Number.
        /// </summary>
        public static string GetProjectNumberOrId(Element element)
        {
            return GetProjectNumber(element);
        }
        public static string GetProjectNumber(Element element)
        {
            return element.Document.ProjectInformation.Number;
        }
        #endregion

        #region second

        /// <summary>
        /// Unlike the other overloads, connections here come from solid and void cut relationships
        /// through CollectConnectedElementsForLog, not from the intersection search. Every entry of
        /// the single list is processed.
        /// </summary>
        public void CollectedConnectedMembersForFramingElements(List<CNCElement> memebersLocationCurvesAll,
          CNCElementType trussMemberType)
        {
            try
            {
                foreach (var memberLocationC in memebersLocationCurvesAll)
                {
                    if (memberLocationC != null && memberLocationC.InstanceElement != null &&
                        memberLocationC.CurveOfInstance != null)
                    {
                        var newMembe = CollectConnectedElementsForLog(ParentElement, trussMemberType, memberLocationC);
                        AddCalculatedMember(trussMemberType, newMembe);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Builds the member and finds the elements that cut it or that it cuts. Family instances
        /// whose type Usage is "Log" become Host-type connections when GetConnectionTypeForLogs
        /// reports a valid type with a point; these are sorted by distance from the lengthened
        /// start. Other family instances go to ConnectedOtherElements unless onlyLogs is set.
        /// Cutting elements that are not family instances are ignored.
        /// </summary>
        public static CNCElement CollectConnectedElementsForLog(Element ParentElement, CNCElementType trussMemberType, CNCElement familyInstCurve, bool onlyLogs = false)
        {
            var newMembe = new CNCElement(ParentElement, familyInstCurve.InstanceElement, trussMemberType,
                familyInstCurve.CurveOfInstance, null, CncCommand.Straight_Cut, "", familyInstCurve.Tag);
            // Lengthening data is collected before the connections, because the sort below
            // measures from LenghtenedStartPoint.
            newMembe.CollectLengheningData(false, true);
            var cuttingElements = GetCuttinMembersForMember(familyInstCurve);
            if (cuttingElements != null && cuttingElements.Count > 0)
            {
                var cuttingLogs = cuttingElements.Where(x => x is FamilyInstance && ((x as FamilyInstance).Symbol.GetParameterValueString("Usage")) == "Log").Select(log => log).ToList();
                if (cuttingLogs != null && cuttingLogs.Count > 0)
                {
                    List<CNCElement> cuttingFIElems = new List<CNCElement>();
                    foreach (var cuttinElem in cuttingLogs)
                    {
                        if (cuttinElem is FamilyInstance)
                        {
                            FamilyInstance fi = cuttinElem as FamilyInstance;
                            var cuttingLoc = LocationUtils.GetLocationCurveCurve(cuttinElem);
                            if (cuttingLoc != null)
                            {
                                // Each cutting log gets its own lengthening data, so the
                                // connection check can use its lengthened geometry.
                                CNCElement cutEl = new CNCElement(fi, cuttingLoc, CNCElementType.Host, "");
                                cutEl.CollectLengheningData(false, true);
                                cuttingFIElems.Add(cutEl);
                            }
                        }
                    }

                    if (cuttingFIElems != null && cuttingFIElems.Count > 0)
                    {
                        foreach (var cuttingFIElem in cuttingFIElems)
                        {
                            XYZ pointOfConnection = null;
                            var checkConnectionType =
                                CncConnectionUtils.GetConnectionTypeForLogs(familyInstCurve, cuttingFIElem,
                                    ref pointOfConnection, true);
                            // Connections with an INVALID type or without a point are dropped.
                            if (checkConnectionType != CncConnectionType.INVALID)
                            {
                                if (pointOfConnection != null)
                                {
                                    var newCutItem = new CNCElement(ParentElement, cuttingFIElem.InstanceElement,
                                        cuttingFIElem.MemberType, cuttingFIElem.CurveOfInstance, pointOfConnection, CncCommand.NONE,
                                        "", cuttingFIElem.Tag);
                                    newCutItem.TypeOfConnection = checkConnectionType;
                                    newMembe.ConnectedElements.Add(newCutItem);
                                }
                            }
                        }

                        
                        if (newMembe.ConnectedElements != null && newMembe.ConnectedElements.Count > 0)
                        {
                            newMembe.ConnectedElements = newMembe.ConnectedElements.OrderBy(x =>
                                x.PointOfInstance.DistanceTo(newMembe.LenghtenedStartPoint)).ToList();
                        }
                    }
                }

                try
                {
                    if (!onlyLogs)
                    {
                        var cuttingEntities = cuttingElements.Where(x =>
                            x is FamilyInstance && ((x as FamilyInstance).Symbol.GetParameterValueString("Usage")) !=
                            "Log").Select(log => log).ToList();
                        if (cuttingEntities != null && cuttingEntities.Count > 0)
                        {
                            newMembe.ConnectedOtherElements.AddRange(cuttingEntities);
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }

            return newMembe;
        }

        /// <summary>
        /// Returns the union of elements that cut the member and elements the member cuts. For each
        /// direction, the solid-solid relationship is used, with void-cut instances as a fallback
        /// when it is empty. Invalid ids, duplicates and the member itself are removed, ids that no
        /// longer resolve are skipped, and on an exception the elements gathered so far are
        /// returned. The result is never null.
        /// </summary>
        public static List<Element> GetCuttinMembersForMember(CNCElement member)
        {
            var cuttingelements = new List<Element>();
            try
            {
                if (member != null)
                {
                    var cuttingSolids = (SolidSolidCutUtils.GetCuttingSolids(member.InstanceElement)).ToList();
                    if (cuttingSolids == null ||
                        (cuttingSolids != null && cuttingSolids.Count == 0))
                    {
                        cuttingSolids =
                            (InstanceVoidCutUtils.GetCuttingVoidInstances(member.InstanceElement)).ToList();
                    }

                    if (cuttingSolids == null)
                    {
                        cuttingSolids = new List<ElementId>();
                    }

                    var cutElements = SolidSolidCutUtils.GetSolidsBeingCut(member.InstanceElement).ToList();
                    if (cutElements == null ||
                        (cutElements != null && cutElements.Count == 0))
                    {
                        cutElements =
                            (InstanceVoidCutUtils.GetElementsBeingCut(member.InstanceElement)).ToList();
                    }

                    if (cutElements != null && cutElements.Count > 0)
                    {
                        foreach (var cutElementId in cutElements)
                        {
                            // Deduplicates by id value so an element that both cuts and is cut
                            // appears only once.
                            if (cutElementId != ElementId.InvalidElementId && !cuttingSolids.Any(x => x.IntOrLong() == cutElementId.IntOrLong()))
                            {
                                cuttingSolids.Add(cutElementId);
                            }
                        }
                    }

                    if (cuttingSolids != null && cuttingSolids.Count > 0)
                    {
                        //at first it's host itself
                        cuttingSolids.RemoveAll(x => x.IntOrLong() == member.InstanceElement.Id.IntOrLong());
                        foreach (var elemId in cuttingSolids)
                        {
                            var elem = member.InstanceElement.Document.GetElement(elemId);
                            if (elem != null)
                            {
                                cuttingelements.Add(elem);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return cuttingelements;
        }

        /// <summary>
        /// Keys are the converted distances from the lengthened start to each connection point, and
        /// connections whose distances convert to the same value share a group, in ascending order.
        /// Returns null when there are no groups or on an exception, for example when
        /// ConnectedElements is null.
        /// </summary>
        public static Dictionary<double, List<CNCElement>> GroupMembers(CNCElement member, Document doc)
        {
            try
            {
                var group1 = new Dictionary<double, List<CNCElement>>();
                var groupDist = member.ConnectedElements.Select(m => new { m, dist = MyUnit.CovertFromApiWithRoundingLengthOnly(member.LenghtenedStartPoint.DistanceTo(m.PointOfInstance),doc)}).GroupBy(b => b.dist, b => new { m = b.m })
                    .OrderBy(distGroup => distGroup.Key);
                if (groupDist != null && groupDist.Count() > 0)
                {
                    foreach (var grpItem in groupDist)
                    {
                        group1.Add(grpItem.Key, new List<CNCElement>());
                        foreach (var memberInGroup in grpItem)
                        {
                            if (memberInGroup != null && memberInGroup.m != null)
                            {
                                group1[grpItem.Key].Add(memberInGroup.m);
                            }
                        }
                    }

                    return group1;
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }
        /// <summary>
        /// Only ever sets the flags to true, so the caller's initial values decide the rest. A
        /// non-parallel straight element sets the start or end flag when it passes through a
        /// lengthened or original end point, or when it crosses the member within half of B from
        /// either lengthened end. A parallel element sets the between flag when either of its
        /// endpoints lies within half of H (or half of B when H is zero) of the member line.
        /// </summary>
        public static void AnalyzeLogForAdditionalElementsData(CNCElement member, ref bool elementOnStart, ref bool elementOnEnd, ref bool elementsBetweenStartAndEnd)
        {
            if (member != null && member.ConnectedOtherElements != null && member.ConnectedOtherElements.Count > 0)
            {
                try
                {
                    var h = member.InstanceElement.GetBeamB();
                    if (!h.IsDoublesEqual(0))
                    {
                        // For example, a B of 0.2 gives a tolerance of 0.1. An intersection 0.05
                        // from the start and 3 from the end then sets elementOnStart.
                        h /= 2;
                    }

                    List<Tuple<Curve, Element>> cuttingCurves = new List<Tuple<Curve, Element>>();

                    foreach (var element in member.ConnectedOtherElements)
                    {
                        var curveLoc = element.GetLocationCurveCurve();
                        // Elements without a straight location line are ignored.
                        if (curveLoc != null && curveLoc is Line)
                        {
                            if (curveLoc.AreParallel(member.LenghtenedLine, 0.01))
                            {
                                cuttingCurves.Add(new Tuple<Curve, Element>(curveLoc, element));
                            }
                            else
                            {
                                var intersect = curveLoc.GetCurvesIntersectionPoint(member.LenghtenedLine);

                                // Lengthened end points are checked before the original curve
                                // ends, so an element touching both is judged by the lengthened
                                // ones.
                                if (curveLoc.IsOnCurve(member.LenghtenedStartPoint, 0.001) ||
                                    curveLoc.IsOnCurve(member.LenghtenedEndPoint, 0.001))
                                {
                                    if (curveLoc.Distance(member.LenghtenedStartPoint) <
                                        curveLoc.Distance(member.LenghtenedEndPoint))
                                    {
                                        elementOnStart = true;
                                    }
                                    else
                                    {
                                        elementOnEnd = true;
                                    }
                                }
                                else if (curveLoc.IsOnCurve(CurveUtils.GetEndPoint(member.CurveOfInstance, 0), 0.001) ||
                                         curveLoc.IsOnCurve(CurveUtils.GetEndPoint(member.CurveOfInstance, 1), 0.001))
                                {
                                    if (curveLoc.Distance(CurveUtils.GetEndPoint(member.CurveOfInstance, 0)) <
                                        curveLoc.Distance(CurveUtils.GetEndPoint(member.CurveOfInstance, 1)))
                                    {
                                        elementOnStart = true;
                                    }
                                    else
                                    {
                                        elementOnEnd = true;
                                    }
                                }
                                else if (intersect != null && !curveLoc.AreParallel(member.LenghtenedLine, 0.01))
                                {
                                    var d1 = intersect.DistanceTo(member.LenghtenedStartPoint);
                                    var d2 = intersect.DistanceTo(member.LenghtenedEndPoint);
                                    if (h > d1 || h.IsDoublesEqual(d1) ||
                                        h > d2 || h.IsDoublesEqual(d2))
                                    {
                                        if (d1 < d2)
                                        {
                                            elementOnStart = true;
                                        }
                                        else
                                        {
                                            elementOnEnd = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (cuttingCurves != null && cuttingCurves.Count > 0)
                    {
                        var topFaceDist = member.InstanceElement.GetBeamH();
                        if (topFaceDist.IsDoublesEqual(0))
                        {
                            topFaceDist = member.InstanceElement.GetBeamB();
                        }
                        
                        if (!topFaceDist.IsDoublesEqual(0))
                        {
                            topFaceDist /= 2;
                        }

                        foreach (var cuttingCurv in cuttingCurves)
                        {
                            var startDistance = member.LenghtenedLine.Distance(cuttingCurv.Item1.GetEndPoint(0));
                            var endDistance = member.LenghtenedLine.Distance(cuttingCurv.Item1.GetEndPoint(1));
                            // The check stops at the first parallel element near the member line,
                            // because a single match is enough to set the flag.
                            if (startDistance < topFaceDist || startDistance.IsDoublesEqual(topFaceDist) || endDistance < topFaceDist || endDistance.IsDoublesEqual(topFaceDist))
                            {
                                elementsBetweenStartAndEnd = true;
                                break;
                            }

                        }
                    }

                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
