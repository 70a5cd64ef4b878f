/*
 * Gathers the framing members of a wall, truss or beam system as CNC elements for export, sorts
 * them into stud, plate, log or undivided lists, and narrows each member's connected elements. The
 * public constructor stores the host and its frames and builds a projection delegate that most
 * location-curve extractions receive. A caller runs CollectFrameMembers, CollectLogFrameMembers or
 * CollectFrameMembersAll to fill the lists. The lists are shared state read by AllFrameMembers,
 * GetAllCncElements and GetFirstPointByDirection. The flag filters afterwards prune members by
 * yes/no parameters.
 */
namespace LanmeNo.CncUtils.WallPlusExport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using System.Text;
    using LanmeNo.ElementExtentions.StorageClasses.CNC;
    using LanmeNo.Utilities;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.ElementUtils;
    using Autodesk.Revit.DB.Structure;
    using LanmeNo.ElementUtils.StorageClasses;
    using LanmeNo.ElementUtils.GeometryUtils;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
    using LanmeNo.Revit.FramingExtensions4D;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
    using LanmeNo.Revit.Extentions.Utilities;
    using LanmeNo.Utilities.Extensions;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;

    /// <summary>
    /// Members are held in per-type lists instead of one flat list, and GetAllCncElements exposes
    /// them through the base collection API.
    /// </summary>
    public class CNCWallFrame : CNCElementCollection
    {
        private List<TotalFrame> _wallFrames; // wall frames
        /// <summary>
        /// Created on the first RecheckCollectedConnected call that has logs, then reused for later
        /// calls.
        /// </summary>
        private IBeamParserBase _beamGeometryParser;
        /// <summary>
        /// Set only by the public constructor; the wall-frame collect paths check it for null and
        /// then do nothing.
        /// </summary>
        public Element hostElement;
        /// <summary>
        /// Built once in the public constructor from the host and its frames, and passed to every
        /// location-curve extraction except the log path.
        /// </summary>
        private Func<List<CNCElement>, List<CNCElement>> _projectRotatedNotCenteredElementsOnFramePlane;
        public List<TotalFrame> Frames { get => _wallFrames; set => _wallFrames = value; }
        public Transform T { get; set; }
        /// <summary>
        /// When _allFrameMembers is empty, each read builds a new list of studs, then plates, then
        /// logs, and does not store it, so adding to the result does not change this object. Once
        /// CollectFrameMembersAll has filled _allFrameMembers, that list is returned and the typed
        /// lists are ignored.
        /// </summary>
        public List<WallFrameElement> AllFrameMembers
        {
            get
            {
                if (_allFrameMembers.IsNullOrEmptyIList())
                {
                    List<WallFrameElement> lst = new();
                    if (Studs != null && Studs.Count > 0) 
                        lst.AddRange(Studs);
                    if(Plates != null && Plates.Count > 0) 
                        lst.AddRange(Plates);
                    if(Logs != null && Logs.Count > 0) 
                        lst.AddRange(Logs);
                    return lst;
                }
                return _allFrameMembers;
            }
            private set => _allFrameMembers = value;
        } 

        //plates, studs, logs
        public List<WallFrameElement> Studs = new List<WallFrameElement>(); 
        public List<WallFrameElement> Plates = new List<WallFrameElement>();
        public List<WallFrameElement> Logs = new List<WallFrameElement>();
        /// <summary>
        /// Filled only by AddCalculatedMember with CNCElementType.AllMembers, which
        /// ConvertToCNCElements uses.
        /// </summary>
        private List<WallFrameElement> _allFrameMembers = new List<WallFrameElement>();

        private CNCWallFrame(Element wall, Func<CNCElement,string,string> elementIdentityFormatter, Func<Element,string,string,string> fileNameFormatter,  Func<string,string> hostedDetailCncCommandOverride, bool analyzeCuts)
            : base(wall, elementIdentityFormatter,fileNameFormatter, hostedDetailCncCommandOverride, analyzeCuts)
        {
        }
        /// <summary>
        /// Chains to the private constructor for the base setup and then stores the host, its
        /// frames and the projection delegate.
        /// </summary>
        public CNCWallFrame(Element wall, List<TotalFrame> wallFrames, Func<CNCElement, string, string> elementIdentityFormatter, Func<Element, string, string, string> fileNameFormatter, Func<string, string> hostedDetailCncCommandOverride, bool analyzeCuts)
            : this(wall,elementIdentityFormatter,fileNameFormatter, hostedDetailCncCommandOverride, analyzeCuts)
        {
            hostElement = wall;
            this._wallFrames = wallFrames;
            _projectRotatedNotCenteredElementsOnFramePlane = new RotatedNotOnFrameCenterElementsHelper(wall, wallFrames).ProjectRotatedNotCenteredElementsOnFramePlane;
        }
        /// <summary>
        /// Members whose FM_SortMark is null, empty or whitespace are left out of the export set.
        /// </summary>
        public override List<CNCElement> GetAllCncElements() => AllFrameMembers.Where(x => !string.IsNullOrWhiteSpace( x.FM_SortMark )).Cast<CNCElement>().ToList();
        /// <summary>
        /// Splits the wall's frame beams into studs and plates and collects connected members for
        /// each group against all members. Beams that are neither stud nor plate are kept only if
        /// their type's CNC type matches this export type.
        /// </summary>
        public void CollectFrameMembers()
        {
            if (hostElement != null)
            {
                List<FamilyInstance> studs = new List<FamilyInstance>();
                List<FamilyInstance> plates = new List<FamilyInstance>();
              List<FamilyInstance> elements = new List<FamilyInstance>();
                foreach(var frame in _wallFrames)
                {
                    var framingElements = frame.GetAllFrameBeams(hostElement.Document, true, false);
                    if(!framingElements.IsNullOrEmptyIList())
                    {
                        // Built-in-place beams are dropped first, and duplicates are removed only
                        // within one frame, so a beam returned by two frames is added twice.
                        framingElements.RemoveAll(BeamCreator.IsBuildInPlace);
                       framingElements = framingElements.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();
                        elements.AddRange(framingElements);
                    }

                }
                // A beam that matches neither predicate stays only in elements and keeps type Full
                // in the combined list.
                studs = elements.FindAll(BeamCreator.IsStudForFormulas);
                plates = elements.FindAll(BeamCreator.IsPlateForFormulas);
                 //   collect all boundaries independent and then filter based on category.
                List<CNCElement> membersLocationCurvesAll = CncElementUtils.ExtractLocationCurvesForTrussMembers(elements, CNCElementType.Full, _projectRotatedNotCenteredElementsOnFramePlane);
                List<CNCElement> membersLocationCurvesStuds = CncElementUtils.ExtractLocationCurvesForTrussMembers(studs, CNCElementType.stud, _projectRotatedNotCenteredElementsOnFramePlane);
                List<CNCElement> membersLocationCurvesPlates = CncElementUtils.ExtractLocationCurvesForTrussMembers(plates, CNCElementType.plate, _projectRotatedNotCenteredElementsOnFramePlane);
                            // Reclassifies the combined list by element id. Stud is checked first,
                            // so a member found in both lists becomes a stud. Example: ids A
                            // (stud), B (plate) and C (neither) end as stud, plate and Full.
                            Predicate<CNCElement> isStud = (x) => { return membersLocationCurvesStuds.Any(y => y.InstanceElement.Id == x.InstanceElement.Id); };
                Predicate<CNCElement> isPlate = (x) => { return membersLocationCurvesPlates.Any(y => y.InstanceElement.Id == x.InstanceElement.Id); };
                membersLocationCurvesAll.ForEach(x => { 
                    if(isStud(x))
                        x.MemberType = CNCElementType.stud;
                    else if(isPlate(x))
                        x.MemberType = CNCElementType.plate;
                    }
                );

                // Only members still typed Full are checked here; classified studs and plates are
                // kept whatever their CNC type.
                membersLocationCurvesAll.RemoveAll(x => { return x.MemberType == CNCElementType.Full && x.InstanceElement.Symbol.GetParameterValueString(CNC_Constanst.Parameter_CNC_Type) != GetCncExportTypeAsString(); });

                // Face-based elements hosted on the wall, looked up with the member ids and
                // filtered to the same CNC type, are given to both connection passes.
                var hosted = GetHostetFaceBasedElements(membersLocationCurvesAll);
                // Studs are processed before plates, and each pass gets the whole combined member
                // list as its candidates.
                if (membersLocationCurvesStuds != null && membersLocationCurvesStuds.Count > 0)
                    CollectedConnectedMembersForFramingElements(hosted, membersLocationCurvesAll, membersLocationCurvesStuds, CNCElementType.stud);
                if (membersLocationCurvesPlates != null && membersLocationCurvesPlates.Count > 0)
                    CollectedConnectedMembersForFramingElements(hosted, membersLocationCurvesAll, membersLocationCurvesPlates , CNCElementType.plate);
            }
        }

        /// <summary>
        /// Collects the beams whose type has Usage "Log" as log members, gathers their lengthening
        /// data and connected members, and then drops connections that fail a geometric check.
        /// </summary>
        public void CollectLogFrameMembers()
        {
            if (hostElement != null)
            {
                var logElements = new List<FamilyInstance>();
                var elements = new List<FamilyInstance>();
                foreach (var frame in _wallFrames)
                {
                    var framingElements = frame.GetAllFrameBeams(hostElement.Document, true, false);
                    if (!framingElements.IsNullOrEmptyIList())
                    {
                        elements.AddRange(framingElements);
                    }
                }
                if(elements != null && elements.Count > 0)
                {
                    // Unlike CollectFrameMembers, duplicates are removed across all frames here,
                    // and built-in-place beams are not removed.
                    elements = elements.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();
                    if(elements != null && elements.Count > 0)
                    {
                        logElements = elements.FindAll(x => x.Symbol.GetParameterValueString("Usage") == "Log");
                        if(logElements != null && logElements.Count > 0)
                        {
                            // A null projection is passed, so log curves are not projected onto
                            // the frame plane.
                            List<CNCElement> membersLogs = CncElementUtils.ExtractLocationCurvesForTrussMembers(logElements, CNCElementType.Full, null);
                            membersLogs.ForEach(x => { x.MemberType = CNCElementType.log; });
                            membersLogs.RemoveAll(x => { return x.MemberType == CNCElementType.Full && x.InstanceElement.Symbol.GetParameterValueString(CNC_Constanst.Parameter_CNC_Type) != GetCncExportTypeAsString(); });
                            if(membersLogs != null && membersLogs.Count > 0)
                            {
                                // Lengthening data is gathered for every log before the connection
                                // search runs.
                                membersLogs.ForEach(x => x.CollectLengheningData(false, true));
                                CollectedConnectedMembersForFramingElements(membersLogs, CNCElementType.log);
                                // The recheck reads Logs, so it has an effect only once logs have
                                // been added to that list.
                                RecheckCollectedConnected();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every log with connections, keeps a connected element only if the two parsed beam
        /// geometries meet. Parsed beams are cached by element id for the length of the call.
        /// </summary>
        private void RecheckCollectedConnected()
        {
            if (!Logs.IsNullOrEmptyIList())
            {
                if (_beamGeometryParser == null)
                    _beamGeometryParser = new BeamParserOnlyBoundigPlanesProvider().Construct(null);
                // A beam that is connected to several logs is parsed only once per call, always
                // with the identity transform.
                Dictionary<long, IParsedBeam> parsedBeams = new Dictionary<long, IParsedBeam>();
                int i = 1;
                foreach (var logStud in Logs)
                {
                    // The counter goes up for every log, including skipped ones, so the message
                    // shows the log's position, for example 3 of 10.
                    ProgressUtilities.SetComment(string.Format(Ac.Mui.Localization.GetString("messageAnalyzingCutsForLog"), i, Logs.Count));
                    if (logStud != null && !logStud.ConnectedElements.IsNullOrEmptyIList())
                    {
                        List<CNCElement> filteredOutElements = new List<CNCElement>();
                        IParsedBeam logParse = null;
                        if (!parsedBeams.ContainsKey(logStud.InstanceElement.Id.IntOrLong()))
                        {
                            logParse = _beamGeometryParser.Parse(logStud.InstanceElement, Transform.Identity);
                            parsedBeams.Add(logStud.InstanceElement.Id.IntOrLong(), logParse);
                        }
                        else
                            logParse = parsedBeams[logStud.InstanceElement.Id.IntOrLong()];
                        foreach (var connectedCircaElement in logStud.ConnectedElements)
                        {
                            IParsedBeam connectedS = null;
                            if (!parsedBeams.ContainsKey(connectedCircaElement.InstanceElement.Id.IntOrLong()))
                            {
                                connectedS = _beamGeometryParser.Parse(connectedCircaElement.InstanceElement, Transform.Identity);
                                parsedBeams.Add(connectedCircaElement.InstanceElement.Id.IntOrLong(), connectedS);
                            }
                            else
                                connectedS = parsedBeams[connectedCircaElement.InstanceElement.Id.IntOrLong()];
                            // A connection is kept if at least one of the log's boundary side
                            // lines meets a side plane of the other beam within its perpendicular
                            // planes, using tolerance 0.3. If the log has no side lines, Any
                            // returns false and every connection is removed.
                            if (!logParse.BP.BoundarySideLines.Any(l => connectedS.BP.LineIntersectsSidePlaneInBoundsOfPerpendicularPlanes(DocHolder.Doc, l, 0.3)))
                            {
                                filteredOutElements.Add(connectedCircaElement);
                            }
                        }
                        if(!filteredOutElements.IsNullOrEmptyIList())
                            logStud.ConnectedElements.RemoveAll(x => filteredOutElements.Any(f => f.InstanceElement.Id.IntOrLong() == x.InstanceElement.Id.IntOrLong()));
                    }
                    i++;
                }
                // Clears the progress text after the last log.
                ProgressUtilities.SetComment("");
            }
        }


        /// <summary>
        /// Passes the ids of valid members to the hosted-element lookup, and by default keeps only
        /// results with this export's CNC type.
        /// </summary>
        private List<FamilyInstance> GetHostetFaceBasedElements(List<CNCElement> memebersLocationCurvesAll, bool filterOuuByCNCType = true)
        {
            List<ElementId> hostedIds = null;
            try
            {
                // Null members and invalid ids are skipped. If building the list throws, the
                // lookup is called with null ids.
                hostedIds = memebersLocationCurvesAll.Where(m => m != null && m.InstanceElement != null && m.InstanceElement.Id != ElementId.InvalidElementId).Select(m => m.InstanceElement.Id).ToList();
            }
            catch
            {
                hostedIds = null;
            }
            var hosted = TrussUtils.GetFaceBasedHostedElements(DocHolder.CurrentProjectDocument, hostElement, hostedIds);
            // ConvertToCNCElementsAndCollectInfo passes false, so its hosted elements keep every
            // CNC type.
            if (filterOuuByCNCType)
                FilterOutElementsWidthDifferentCNCType(hosted);
            return hosted;
        }

        /// <summary>
        /// Removes, in place, hosted elements whose type's CNC type parameter differs from this
        /// export type. Exceptions are swallowed, so the caller still gets the list.
        /// </summary>
        private void FilterOutElementsWidthDifferentCNCType(List<FamilyInstance> hosted)
        {
            try
            {
                if (hosted != null)
                {
                    hosted.RemoveAll(x => { return x.Symbol.GetParameterValueString(CNC_Constanst.Parameter_CNC_Type) != GetCncExportTypeAsString(); });
                }
            }
            catch { }
        }
        /// <summary>
        /// Wraps each member in a new WallFrameElement. Types other than plate, stud, log and
        /// AllMembers, such as Full, are ignored.
        /// </summary>
        public override void AddCalculatedMember(CNCElementType trussMemberType, CNCElement member)
        {
            if (trussMemberType == CNCElementType.plate)
                Plates.Add(new WallFrameElement(member));
            else if (trussMemberType == CNCElementType.stud)
                Studs.Add(new WallFrameElement(member));
            else if (trussMemberType == CNCElementType.log)
                Logs.Add(new WallFrameElement(member));
            else if (trussMemberType == CNCElementType.AllMembers)
                _allFrameMembers.Add(new WallFrameElement(member));
        }

        /// <summary>
        /// Chooses the member source from the host kind (truss, beam system, otherwise the wall
        /// frames). With collectConnected false the members only go into _allFrameMembers; with
        /// true, connected members are collected for them.
        /// </summary>
        public void CollectFrameMembersAll(bool collectConnected = true)
        {
            List<FamilyInstance> elements = new List<FamilyInstance>();
            if (hostElement is Truss)
                elements = TrussUtils.GetAllNonEmptyTrussMembers(hostElement as Truss);
            else if (hostElement is BeamSystem)
                elements = BeamSystemUtils.GetAllBeams(hostElement as BeamSystem);
            else if (hostElement != null && _wallFrames != null)
            {

                foreach (var frame in _wallFrames)
                {
                   var framingElements = frame.GetAllFrameBeams(hostElement.Document, true, false);
                    if (!framingElements.IsNullOrEmptyIList())
                    {
                        // As in CollectFrameMembers, duplicates are removed only within each
                        // frame.
                        framingElements = framingElements.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();
                        elements.AddRange(framingElements);
                    }

                }
                    // Any exception here is swallowed, and the elements gathered up to that point
                    // are kept.
                    try
                    {
                        // The linked-to-wall lookup runs on the element list before the flagged
                        // elements are removed.
                        List<Element> linkedTowall = FrameAssemblyUtilities.GetLinkedToWall<FamilyInstance>(
                            hostElement as HostObject,
                            elements.Cast<Element>().ToList(),
                            elements,
                            BuiltInCategory.OST_StructuralFraming,
                            false);
                        if (!elements.IsNullOrEmptyIList())
                        {
                            elements.RemoveAll((element) => element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));
                            elements.RemoveAll((element) => element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2));
                        }
                        if (!linkedTowall.IsNullOrEmptyIList())
                        {
                            // Linked elements are added only when every one is a FamilyInstance,
                            // otherwise none are added. They are appended after the flag removal
                            // and are not deduplicated against elements.
                            if (linkedTowall.All(x => x is FamilyInstance))
                                elements.AddRange(linkedTowall.Cast<FamilyInstance>().ToList());
                        }
                    }
                    catch { }
            }

            //   all elements will be collected in connected too.
            //  each object is point of analysis, others opposite.
            if (!collectConnected)
                ConvertToCNCElements(elements);
            else
                ConvertToCNCElementsAndCollectInfo(elements);
        }

        /// <summary>
        /// Copies only parent, instance and curve into fresh CNCElements and routes them to
        /// _allFrameMembers. An exception ends the loop, and members added before it remain.
        /// </summary>
        private void ConvertToCNCElements(List<FamilyInstance> allFrameElements)
        {
            if (!allFrameElements.IsNullOrEmptyIList())
            {
                try
                {
                    var membersLocationCurvesAll = CncElementUtils.ExtractLocationCurvesForTrussMembers(allFrameElements, CNCElementType.Full, _projectRotatedNotCenteredElementsOnFramePlane);
                    foreach (var member in membersLocationCurvesAll)
                    {
                        if (member != null && member.InstanceElement != null && member.CurveOfInstance != null)
                        {
                            CNCElement cncE = new CNCElement()
                            {
                                ParentElement = ParentElement,
                                InstanceElement = member.InstanceElement,
                                CurveOfInstance = member.CurveOfInstance
                            };
                            AddCalculatedMember(CNCElementType.AllMembers, cncE);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Treats members whose type has no "CNC Command" parameter as the points of analysis, and
        /// all members as their candidates. The collectConnected argument is not read.
        /// </summary>
        private void ConvertToCNCElementsAndCollectInfo(List<FamilyInstance> allFrameElements, bool collectConnected = true)
        {
            if (!allFrameElements.IsNullOrEmptyIList())
            {
                //  collect all boundaries independent and then filter based on category.
                List<CNCElement> membersLocationCurvesAll = CncElementUtils.ExtractLocationCurvesForTrussMembers(allFrameElements, CNCElementType.Full, _projectRotatedNotCenteredElementsOnFramePlane);

                // A member whose type defines "CNC Command" can still be a candidate for others,
                // but is not analysed itself.
                var notNotched = membersLocationCurvesAll.FindAll(x => x.InstanceElement.Symbol.GetParameter("CNC Command") == null);
                var hosted = GetHostetFaceBasedElements(membersLocationCurvesAll, false);
                CollectedConnectedMembersForFramingElements(hosted, membersLocationCurvesAll, notNotched);
            }
        }
        /// <summary>
        /// Uses the instance elements of AllFrameMembers, so its result follows whichever list that
        /// property returns.
        /// </summary>
        public XYZ GetFirstPointByDirection(XYZ dir) => ElementGeometryBoundaryUtils.GetFirstPointByDirection(AllFrameMembers.Select(x => x.InstanceElement).ToList(), dir);

        /// <summary>
        /// Removes members flagged by EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE from every member
        /// list.
        /// </summary>
        public void FilterOutBuildInPlaceElements()
        {
            RemoveMembersFlaggedBy(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE);
        }
        /// <summary>
        /// Removes members flagged by EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2 from every member
        /// list.
        /// </summary>
        public void FilterOutLinkToConnectElements()
        {
            RemoveMembersFlaggedBy(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2);
        }
        /// <summary>
        /// Removes the members whose instance or type has the yes/no parameter set from every member list.
        /// </summary>
        private void RemoveMembersFlaggedBy(string parameterName)
        {
            // The parameter is looked up on the instance or its type. Filtering all four lists
            // keeps AllFrameMembers consistent whichever list it returns.
            Predicate<WallFrameElement> excluded = (element) => element.InstanceElement.GetParameterValueAsBooleanNotNullableInstanceOrType(parameterName);
            _allFrameMembers?.RemoveAll(excluded);
            Studs?.RemoveAll(excluded);
            Plates?.RemoveAll(excluded);
            Logs?.RemoveAll(excluded);
        }
    }
}
