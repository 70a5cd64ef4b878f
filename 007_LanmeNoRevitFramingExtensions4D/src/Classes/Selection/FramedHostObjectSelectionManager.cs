/*
 * Collects framing hosts (walls, floors, ceilings, roofs and parts) and their frames from the
 * current Revit selection, and falls back to a single interactive pick when the selection yields
 * nothing usable. The main routine reads preselected host objects first, then studs, openings and
 * parts. It merges each into a list of WallAndFrames keyed by the direct frame host's element id,
 * so a host appears once. Smaller helpers resolve one opening with its frame, a joined opening
 * from a trimmer, assemblies, and host objects filtered by the categories GLOBAL_STATE reports for
 * the current tool. Many public methods catch every exception and return whatever they had built
 * so far, an empty list or null, and GetFramesFromSelectionByHostType swaps the shared
 * GLOBAL_STATE.FRAME_HOST_TYPE around one call and restores it afterwards.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.GenericModelStackAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Stateless apart from the public flag below; every method reads the live UI selection or
    /// prompts the user, so calls are expected to run while a Revit document is active.
    /// </summary>
    public static class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// Process-wide switch read only by GetSelectedOrPromptForFamedParts: when true, that
        /// method uses NonFramedPartSelectionFilter instead of
        /// NonFramedMainLayerPartSelectionFilter. Because it is a public static field, setting it
        /// changes every later call until it is reset.
        /// </summary>
        public static bool AllowPartAssembliesForAllLayerTypes = false;

        /// <summary>
        /// Convenience overload that drops the invalid-stud list, sorts the result with
        /// SortUtilities.SortByLevelAndId and can clear the UI selection. Its bool parameters are
        /// ordered takeAllFrames, skipFramedWallChecking, useFrameHostOnlyIfAvailable, while the
        /// out overload uses takeAllFrames, useFrameHostOnlyIfAvailable, skipFramedWallChecking, so
        /// positional callers must match the overload they hit. For example, the call in
        /// GetFramesFromSelectionByHostType passes "", false, false, false, false, true, false,
        /// which means returnOnlyFromSelected true and clearSelection false.
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(
            Document doc,
            UIDocument uiDoc, 
            string selectionMessage = "",
            bool takeAllFrames = false,
            bool skipFramedWallChecking = false,
            bool useFrameHostOnlyIfAvailable = false,
            bool allowToSelectNotFramedHostObjectParts = false,
            bool returnOnlyFromSelected=false,
            bool clearSelection=true,
            List<Element> selectedElements = null)
        {
            // Only a target for the out argument; the callee replaces it, and its contents are
            // discarded here.
            List<StudInfo> tmpInvalidStuds = new List<StudInfo>();
            // Sorting is applied after all merging, so the order callers see comes from level and
            // id rather than from the order in which studs, parts or hosts were found.
            var result= SortUtilities.SortByLevelAndId(GetHostsAndFramesFromStudOrHost(doc, uiDoc, out tmpInvalidStuds, selectionMessage, takeAllFrames, useFrameHostOnlyIfAvailable, skipFramedWallChecking, allowToSelectNotFramedHostObjectParts, returnOnlyFromSelected, selectedElements));

            // The selection is cleared only after it has been read. With clearSelection false, the
            // user's selection stays in place, which lets a caller read it again.
            if (clearSelection)
            {
                LanmeNo.ElementUtils.SelectionUtils.ClearSelection(uiDoc);
            }

            return result;
        }

        /// <summary>
        /// Builds the host-and-frames list in four phases: preselected host objects, then (unless
        /// host-only mode applies) preselected studs, openings and parts, then a merge that gives
        /// every accepted host all of its frames, and finally a single prompt when nothing was
        /// found. invalidStuds receives studs whose host or frame could not be resolved. When
        /// selectedElements is given, it is used as an output list and gathers every element read
        /// from the selection or the prompt.
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc,UIDocument uiDoc, out List<StudInfo> invalidStuds, string selectionMessage = "", bool takeAllFrames = false, bool useFrameHostOnlyIfAvailable=false, bool skipFramedWallChecking = false, bool allowToSelectNotFramedHostObjectParts = false, bool returnOnlyFromSelected = false, List<Element> selectedElements = null)
        {
            // Assigned before the try block, so callers get a non-null list even when an exception
            // ends the method early.
            invalidStuds = new List<StudInfo>();

            // An empty or whitespace-only message is replaced by the localized prompt text stored
            // under the key "messageSelectWallStudOpening".
            if (string.IsNullOrWhiteSpace(selectionMessage))
            {
                selectionMessage = FramingLocalizationUtils.GetString("messageSelectWallStudOpening", "");
            }

            List<WallAndFrames> tmpList = new List<WallAndFrames>();

            try
            {
                // These filter instances serve twice: first to read the existing selection, then
                // to classify the element picked in the fallback prompt. Keep them in sync if one
                // is replaced.
                ISelectionFilter tmpStudSelectionFilter = new FrameHostStudSelectionFilter();
                ISelectionFilter tmpOpeningSelectionFilter = new OpeningSelectionFilter(true);
                ISelectionFilter tmpFramedPartSelectionFilter = new FramedPartSelectionFilter();
                ISelectionFilter tmpNotFramedPartSelectionFilter = new PartInHostObjectFilter();

                // skipFramedWallChecking goes into this filter as well, so the same flag governs
                // both the preselected hosts below and what the fallback prompt accepts as a host.
                FramedHostObjectSelectionFilter tmpWallSelectionFilter = new FramedHostObjectSelectionFilter(skipFramedWallChecking);

                // Returns only preselected elements in the tool's host categories and never
                // prompts; on no match or on an exception it returns an empty list, so the null
                // check below is only defensive.
                List<HostObject> tmpWalls =GetHostObjectsFromSelection(uiDoc);
                selectedElements?.AddRange(tmpWalls);

                List<HostObject> tmpHostWalls = new List<HostObject>();

                FramingHost tmpWall = null;

                if (tmpWalls!=null && tmpWalls.Count >0)
                {
                    foreach (HostObject tmpWallElement in tmpWalls)
                    {
                        if (tmpWallElement == null)
                        {
                            continue;
                        }

                        // With skipping, each preselected host is taken as is. Otherwise a host is
                        // kept only when it carries frame info whose id equals its own UniqueId
                        // and it is not already in the list. For example, a wall whose frame info
                        // names another element's UniqueId is dropped here.
                        if (skipFramedWallChecking)
                        {
                            tmpHostWalls.Add(tmpWallElement);
                        }
                        else
                        {
                            string tmpFrameInfoId = "";
                            if (TotalFrameUtils.HasFrameInfo(tmpWallElement, out tmpFrameInfoId) && tmpWallElement.UniqueId == tmpFrameInfoId && !tmpHostWalls.Any(x => x != null && x.Id == tmpWallElement.Id))
                            {
                                tmpHostWalls.Add(tmpWallElement);
                            }
                            
                        }
                    }
                }

                // Defaults to reading studs, openings and parts; it is switched off below only in
                // host-only mode.
                bool tmpUseStudAndOpeningSelection = true;

                //Wichtig wenn nur vom Host die Rede ist (Längsrichtung IFLOOR) => Wähle nur die Host-Tools
                if(useFrameHostOnlyIfAvailable && tmpHostWalls.Count>0)
                {
                    tmpUseStudAndOpeningSelection = false;
                }

                if (tmpUseStudAndOpeningSelection)
                {
                    //Die Stud selectten
                    List<FamilyInstance> tmpStuds = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, tmpStudSelectionFilter);
                    selectedElements?.AddRange(tmpStuds);

                    //Die Öffnungen selecten
                    List<FamilyInstance> tmpOpenings = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, tmpOpeningSelectionFilter);
                    selectedElements?.AddRange(tmpOpenings);

                    //Die framed-parts selecten
                    List<Part> tmpParts = new List<Part>();
                    List<Part> tmpHostPartsOnly = new List<Part>();
                    // The Cast assumes the framed-part filter yields only Part elements; any other
                    // element type would throw into the outer catch.
                    tmpParts = SelectionUtils.GetElementsFromSelection(uiDoc, tmpFramedPartSelectionFilter).Cast<Part>().ToList();

                    // Parts of hosts that are not framed are read only on request, and they are
                    // appended to the same list as the framed parts, so the part loop below
                    // handles both alike.
                    if (allowToSelectNotFramedHostObjectParts)
                    {
                        tmpHostPartsOnly = SelectionUtils.GetElementsFromSelection(uiDoc, tmpNotFramedPartSelectionFilter).Cast<Part>().ToList();
                        tmpParts.AddRange(tmpHostPartsOnly);
                    }
                    selectedElements?.AddRange(tmpParts);


                    //Get frames based on stud selection
                    if (tmpStuds != null && tmpStuds.Count > 0)
                    {
                        foreach (var tmpStud in tmpStuds)
                        {
                            //Nicht doppelt
                            if (tmpList.All(x => x == null || !x.ContainsElement(tmpStud?.UniqueId)))
                            {
                                // Starts as invalid and is cleared only after at least one frame
                                // was attached for this stud. A stud without a resolvable host or
                                // frame ends up in invalidStuds.
                                bool invalidStud = true;

                                tmpWall = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(tmpStud);

                                if (tmpWall != null)
                                {
                                    // Single-frame mode: only the frame that owns this stud is
                                    // added to the host's entry. For example, two selected studs
                                    // from frames 1 and 2 of the same wall give one entry for that
                                    // wall with two frames.
                                    if (!takeAllFrames)
                                    {
                                        TotalFrame tmpFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(tmpStud);

                                        if (tmpFrame != null)
                                        {
                                            if (!tmpList.Any(x => x!= null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id))
                                            {
                                                tmpList.Add(new WallAndFrames(tmpWall));
                                            }

                                            // Safe to use First here because the entry for this
                                            // host was created just above if it was missing.
                                            tmpList.First(x => x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id).AddFrame(tmpFrame);

                                            invalidStud = false;
                                        }
                                    }
                                    else
                                    {
                                        // All-frames mode: every frame of the stud's host replaces
                                        // the entry's frames. A host that reports no frames leaves
                                        // the stud marked invalid.
                                        var frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);
                                        


                                        if (frames.Any())
                                        {
                                            WallAndFrames wAf = tmpList.FirstOrDefault(x => x != null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id);

                                            if (wAf == null)
                                            {
                                                wAf = new WallAndFrames(tmpWall);
                                                tmpList.Add(wAf);
                                            }

                                            wAf.Frames = frames;

                                            invalidStud = false;
                                        }
                                    }
                                }

                                if (invalidStud)
                                {
                                    // StudInfo is captured so callers can report which selected
                                    // studs could not be used.
                                    invalidStuds.Add(StudInfo.GetStudInfoFromElement(tmpStud));
                                }
                            }
                        }
                    }
                    
                    // Openings add only their host, and only when that host is a Wall with frame
                    // info. The host's frames are filled in by the merge step further down, not
                    // here.
                    if (tmpOpenings != null && tmpOpenings.Count > 0)
                    {
                        foreach (var tmpOpening in tmpOpenings)
                        {
                            var tmpWallObj = tmpOpening?.Host as Wall;

                            if (tmpWallObj != null)
                            {
                                if (TotalFrameUtils.HasFrameInfo(tmpWallObj) && !tmpHostWalls.Any(x => x!=null && x.Id==tmpWallObj.Id))
                                {
                                    tmpHostWalls.Add(tmpWallObj);
                                }
                            }
                        }
                    }
                    
                    if (tmpParts != null && tmpParts.Count > 0)
                    {
                        foreach (var tmpFramedPart in tmpParts)
                        {
                            // In all-frames mode the host is the part's parent element, and the
                            // parent's full frame list overwrites any frames already gathered for
                            // it.
                            if (takeAllFrames)
                            {
                                Element partParent = PartUtilities.GetPartParent(tmpFramedPart);
                                tmpWall = new FramingHost(partParent);

                                if (tmpWall != null)
                                {
                                    if (!tmpList.Any(x => x != null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id))
                                    {
                                        tmpList.Add(new WallAndFrames(tmpWall));
                                    }

                                    tmpList.First(x => x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id).Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);
                                }
                            }
                            else
                            {
                                // Otherwise the part itself becomes the host, with all of its
                                // frames. The new entry is added only if no entry for the same
                                // direct host exists, so an earlier entry is left untouched.
                                tmpWall = new FramingHost(tmpFramedPart);

                                if (tmpWall != null)
                                {
                                    var tmpWallAndFrames = new WallAndFrames(tmpWall);
                                    tmpWallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);
                                    tmpWallAndFrames.IsAllFramesFromHost = true;

                                    if (!tmpList.Any(x => x != null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id))
                                    {
                                        tmpList.Add(tmpWallAndFrames);
                                    }
                                }
                            }
                            
                        }
                    }
                }

                //Add WallOrFloors from tmpWalls if they are not existing
                foreach (var tmpHostWall in tmpHostWalls)
                {
                    // Merge step: a host already present, for example from a stud, has its frames
                    // replaced by all frames of the host and gets flagged. So selecting both wall
                    // A and one stud of A yields every frame of A, not just the stud's frame.
                    var tmpExisting = tmpList.FirstOrDefault(x => x.FrameHost.DirectFrameHost.Id == tmpHostWall.Id);

                    if (tmpExisting != null)
                    {
                        tmpExisting.Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpHostWall);
                        tmpExisting.IsAllFramesFromHost = true;
                    }
                    else
                    {
                        var tmpWallAndFrames = new WallAndFrames(tmpHostWall);
                        tmpWallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpHostWall);
                        tmpWallAndFrames.IsAllFramesFromHost = true;

                        tmpList.Add(tmpWallAndFrames);
                    }                    
                }

                //Single Selection
                if (!returnOnlyFromSelected && tmpList.Count == 0 && invalidStuds.Count==0)
                {
                    // The prompt accepts studs, openings, framed hosts and framed parts; parts of
                    // hosts that are not framed are added only when the caller allows them.
                    LogicalOrSelectionFilter tmpFilter = new LogicalOrSelectionFilter(tmpStudSelectionFilter, tmpOpeningSelectionFilter, tmpWallSelectionFilter, tmpFramedPartSelectionFilter);

                    if (allowToSelectNotFramedHostObjectParts)
                    {
                        tmpFilter = new LogicalOrSelectionFilter(tmpStudSelectionFilter, tmpOpeningSelectionFilter, tmpWallSelectionFilter, tmpFramedPartSelectionFilter, tmpNotFramedPartSelectionFilter);
                    }

                    Element tmpSelectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, tmpFilter, selectionMessage);

                    selectedElements?.Add(tmpSelectedElement);

                    // Classification order matters: host, stud, opening, framed part, then part of
                    // a host that is not framed. The first filter that accepts the element decides
                    // how it is resolved.
                    if (tmpWallSelectionFilter.AllowElement(tmpSelectedElement))
                    {
                        tmpWall = new FramingHost(tmpSelectedElement);
                    }
                    else if (tmpStudSelectionFilter.AllowElement(tmpSelectedElement))
                    {
                        tmpWall = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(tmpSelectedElement);

                        if (tmpWall != null)
                        {
                            var tmpWallAndFrames = new WallAndFrames(tmpWall);

                            // A picked stud follows the same single-frame and all-frames rules as
                            // preselected studs. Its entry is added right here rather than through
                            // the shared block below.
                            if (!takeAllFrames)
                            {
                                TotalFrame tmpFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(tmpSelectedElement);


                                if (tmpFrame != null)
                                {
                                    tmpWallAndFrames.AddFrame(tmpFrame);

                                    tmpList.Add(tmpWallAndFrames);
                                }
                                else
                                {
                                    // A stud whose host resolves but whose own frame does not is
                                    // reported as invalid, just like a stud without a host.
                                    invalidStuds.Add(StudInfo.GetStudInfoFromElement(tmpSelectedElement));
                                }
                            }
                            else
                            {
                                var frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);

                                if (frames.Any())
                                {
                                    tmpWallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);

                                    tmpList.Add(tmpWallAndFrames);
                                }
                            }
                        }
                        else
                        {
                            invalidStuds.Add(StudInfo.GetStudInfoFromElement(tmpSelectedElement));
                        }
                        
                        // Reset so the shared all-frames block below does not add a second entry
                        // for the host the stud already produced.
                        tmpWall = null;
                    }
                    else if (tmpOpeningSelectionFilter.AllowElement(tmpSelectedElement))
                    {
                        // Resolves the framed host through WallStudSelectionManager. A null result
                        // leaves tmpWall null, so nothing is added.
                        var tmpWallObj = WallStudSelectionManager.GetFramedHostObjectFromOpening(doc, tmpSelectedElement);

                        if (tmpWallObj != null)
                        {
                            tmpWall = new FramingHost(tmpWallObj);
                        }
                    }
                    else if (tmpFramedPartSelectionFilter.AllowElement(tmpSelectedElement))
                    {
                        tmpWall = new FramingHost(tmpSelectedElement);
                    }
                    else if (tmpNotFramedPartSelectionFilter.AllowElement(tmpSelectedElement))
                    {
                        // A part of a host that is not framed is replaced by its parent element,
                        // so the entry describes the original host object.
                        tmpWall = new FramingHost(PartUtilities.GetPartParent(tmpSelectedElement as Part)); 
                    }

                    // Every non-stud pick that resolved to a host gets one entry with all of that
                    // host's frames.
                    if(tmpWall != null)
                    {
                        //Alle Frames
                        WallAndFrames tmpWallAndFrames = new WallAndFrames(tmpWall);
                        tmpWallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);
                        tmpWallAndFrames.IsAllFramesFromHost = true;

                        tmpList.Add(tmpWallAndFrames);
                    }
                }

            }
            catch
            {
            }

            // Runs outside the try block, so it also applies to a partial list left by an
            // exception. TakeAllFramesPartWorkaround may replace the list, and every resulting
            // entry is then flagged as carrying all frames of its host.
            if (takeAllFrames)
            {
                tmpList = ExtractFrameRelatedDataFromElement.TakeAllFramesPartWorkaround(tmpList);
                tmpList.ForEach(x => x.IsAllFramesFromHost = true);
            }

            return tmpList;
        }

        /// <summary>
        /// Overload for callers that do not need the picked element; it forwards every flag and
        /// discards selectedElement.
        /// </summary>
        public static Element GetSingleOpeningAndFrame(UIDocument uiDoc, out string openingUid, out WallAndFrames frame, bool allowOpeningSelection = true, bool allowOpeningStudSelection = true, bool allowJoinedOpeningSelection=false, bool onlyFromFramedHosts = true)
        {
            return GetSingleOpeningAndFrame(uiDoc, out openingUid, out frame, out Element tmpUnused, allowOpeningSelection, allowOpeningStudSelection, allowJoinedOpeningSelection, onlyFromFramedHosts);
        }

        /// <summary>
        /// Builds an OR filter from the two flags and forwards it. A joined opening is accepted
        /// only when allowJoinedOpeningSelection is true, because the filter stores the inverted
        /// value.
        /// </summary>
        public static Element GetSingleOpeningAndFrame(UIDocument uiDoc, out string openingUid, out WallAndFrames frame,out Element selectedElement, bool allowOpeningSelection = true, bool allowOpeningStudSelection = true, bool allowJoinedOpeningSelection = false, bool onlyFromFramedHosts = true)
        {
            var tmpFilters = new List<ISelectionFilter>();


            if (allowOpeningSelection)
            {
                tmpFilters.Add(
                    new OpeningSelectionFilter(onlyFromFramedHosts)
                    { 
                        DontAllowJoinedOpenings= !allowJoinedOpeningSelection
                    });
            }

            if (allowOpeningStudSelection)
            {
                tmpFilters.Add(new StudInOpeningSelectionFilter());
            }

            LogicalOrSelectionFilter filter = new LogicalOrSelectionFilter(tmpFilters);

            return GetSingleOpeningAndFrame(uiDoc, filter, out openingUid, out frame, out selectedElement, onlyFromFramedHosts);
        }

        /// <summary>
        /// Takes the current selection, or a prompt when it is empty, through the given filter.
        /// Exactly one element is resolved into an opening and a frame; more than one shows an
        /// information message and returns null, and none returns null. The classification filters
        /// created here are fresh instances and do not carry the caller's joined-opening setting.
        /// </summary>
        public static Element GetSingleOpeningAndFrame(UIDocument uiDoc, ISelectionFilter filter, out string openingUid, out WallAndFrames frame, out Element selectedElement, bool onlyFromFramedHosts=true)
        {
            // All outputs are reset first so that every early return or caught exception leaves
            // them null.
            openingUid = null;
            frame = null;
            Element tmpOpening = null;
            selectedElement = null;

            try
            {
                OpeningSelectionFilter openingSelectionFilter = new OpeningSelectionFilter(onlyFromFramedHosts);
                StudInOpeningSelectionFilter studsInOpeningSelectionFilter = new StudInOpeningSelectionFilter();

                List<Element> tmpElements = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, filter, global::Ac.Mui.Localization.GetString("messageSelectOpening"));

                if (tmpElements.Count == 1)
                {
                    Element tmpElement = tmpElements[0];

                    //Stud Opening
                    if (studsInOpeningSelectionFilter.AllowElement(tmpElement))
                    {
                        tmpOpening = ExtractFrameRelatedDataFromElement.GetFramedOpeningFromStud(uiDoc.Document, tmpElement);
                        frame = ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(tmpElement, null, false);
                        selectedElement = tmpElement;

                        // When the opening element cannot be resolved from the stud, its UniqueId
                        // is still taken from the stud's StudInfo, so openingUid can be set while
                        // the method returns null.
                        if (tmpOpening==null)
                        {
                            openingUid = StudInfo  .GetStudInfoFromElement(tmpElement).OpeningUID;
                        }                        
                    }
                    else if (openingSelectionFilter.AllowElement(tmpElement))
                    {
                        //Norm Opening => BUT DONT USE "ExtractFrameRelatedDataFromElement.GetFramedWallFromWallOpening(uiDoc.Document, tmpElement)" -> DOES NOT WORK FROM CACH
                        try
                        {
                            // Assigned before any lookup, so even if the host lookup throws into
                            // the inner catch, the opening is still returned and its UniqueId
                            // reported.
                            tmpOpening = tmpElement;
                            HostObject tmpWall = tmpOpening.GetHost() as HostObject;

                            if (tmpWall != null)
                            {
                                var tmpFrames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);

                                // A host with frames yields a frame with those frames. A host
                                // without frames yields a frame with none only when
                                // onlyFromFramedHosts is false; otherwise frame stays null.
                                if (tmpFrames != null && tmpFrames.Count > 0)
                                {
                                    frame = new WallAndFrames(tmpWall) 
                                    { 
                                        Frames = tmpFrames
                                    };
                                }
                                else if (!onlyFromFramedHosts)
                                {
                                    frame = new WallAndFrames(tmpWall);
                                }
                            }
                        }
                        catch
                        {

                        }                        
                    }


                    // For a resolved opening, its own UniqueId takes the place of any value read
                    // from StudInfo.
                    if (tmpOpening != null)
                    {
                        openingUid = tmpOpening.UniqueId;
                    }

                    return tmpOpening;
                }

                if (tmpElements.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(
                    global::Ac.Mui.Localization.GetString("messageSelectSingleOpening"),
                    MessageBoxIcon.Information,
                    true);
                }
            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// Resolves a joined opening from one selected or picked trimmer. The return value is the
        /// trimmer itself; the opening and the frame come back through the out parameters.
        /// </summary>
        public static Element GetSingleJoinedOpeningFromTrimmerAndFrame(UIDocument uiDoc, out FrameOpening joinedOpening, out WallAndFrames frame)
        {
            joinedOpening = null;
            frame = null;

            try
            {
                TrimmerInJoinedOpeningSelectionFilter filter = new TrimmerInJoinedOpeningSelectionFilter();

                List<Element> tmpElements = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, filter, global::Ac.Mui.Localization.GetString("messageSelectOpening"));

                if (tmpElements.Count == 1)
                {
                    Element tmpTrimmer = tmpElements[0];

                    // Uses the same filter instance that selected the trimmer to look up the frame
                    // and the joined opening.
                    frame = filter.GetFromCache(tmpTrimmer, out joinedOpening);

                    return tmpTrimmer;
                }

                // Several trimmers are rejected with a message rather than resolved one by one.
                if (tmpElements.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(
                    global::Ac.Mui.Localization.GetString("messageSelectSingleOpening"),
                    MessageBoxIcon.Information,
                    true);
                }
            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// Despite the variable names, only studs are accepted here. Each stud is resolved to its
        /// opening and frame, and a pair is kept only when both resolve. Two studs of the same
        /// opening give two tuples for that opening.
        /// </summary>
        public static List<Tuple<Element,WallAndFrames>> GetMultipleOpeningsAndFrames(UIDocument uiDoc)
        {
            List<Tuple<Element, WallAndFrames>> tmpTupleList = new List<Tuple<Element, WallAndFrames>>();

            try
            {
                ISelectionFilter tmpOpeningSelectionFilter = new StudInOpeningSelectionFilter();

                //Die Öffnungen selecten
                List<Element> tmpOpenings = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, tmpOpeningSelectionFilter, global::Ac.Mui.Localization.GetString("messageSelectOpening"));

                if(tmpOpenings.Any())
                {
                    foreach(var tmpStud in tmpOpenings)
                    {
                        Element tmpOpening = ExtractFrameRelatedDataFromElement.GetFramedOpeningFromStud(uiDoc.Document, tmpStud);

                        WallAndFrames tmpFrame = ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(tmpStud, null, false);


                        if (tmpOpening != null && tmpFrame!=null)
                        {
                            tmpTupleList.Add(new Tuple<Element, WallAndFrames>(tmpOpening, tmpFrame));
                        }                        
                    }
                }
            }
            catch
            {

            }

            return tmpTupleList;
        }

        /// <summary>
        /// Select a single floor or roof or wall
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static HostObject PrompToSelectHostObject(UIDocument uiDoc)
        {
            HostObject tmpHost = null;

            try
            {
                ISelectionFilter wallSelectionFilter = GetHostObjectSelectionFilter();

                var tmpExisting = SelectionUtils.GetElementsFromSelection(uiDoc, wallSelectionFilter);

                if (tmpExisting.Count == 1)
                {
                    return tmpExisting.First() as HostObject;
                }
               
                tmpHost = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, wallSelectionFilter, FramingLocalizationUtils.GetString("globalMessageSelectFrameHost", "")) as HostObject;
            }
            catch
            {

            }
            return tmpHost;
        }

        /// <summary>
        /// Extension method returning every preselected host, or a single picked one when none is
        /// selected. An optional filter is ANDed with the category filter, and message falls back
        /// to the localized "globalMessageSelectFrameHost" text. Any failure leaves an empty list.
        /// </summary>
        public static List<HostObject> PromptToSelectHostObjects(this UIDocument uiDoc, ISelectionFilter additionalFilter=null, string message=null)
        {
            HostObject tmpHost = null;
            List<HostObject> tmpHosts = new List<HostObject>();

            if (message == null)
            {
                message = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost", "");
            }

            try
            {
                ISelectionFilter wallSelectionFilter = GetHostObjectSelectionFilter();

                if (additionalFilter != null)
                {
                    wallSelectionFilter = new LogicalAndSelectionFilter(wallSelectionFilter, additionalFilter);
                }

                var tmpExisting = SelectionUtils.GetElementsFromSelection(uiDoc, wallSelectionFilter);

                if (additionalFilter != null)
                {
                    tmpExisting = tmpExisting.Where(x => additionalFilter.AllowElement(x)).ToList();
                }

                if(tmpExisting.Any())
                {
                    return tmpExisting.Cast<HostObject>().ToList();
                }

                tmpHost = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, wallSelectionFilter, message) as HostObject;
            }
            catch
            {

            }

            if(tmpHost != null)
            {
                tmpHosts.Add(tmpHost);
            }

            return tmpHosts;
        }

        /// <summary>
        /// Accepts elements whose category is in
        /// GLOBAL_STATE.GetBuiltinCategoriesOfTool(includeParts), so the result depends on the
        /// shared tool state at call time. An additional filter is combined with AND.
        /// </summary>
        public static ISelectionFilter GetHostObjectSelectionFilter( bool includeParts=false, ISelectionFilter additionalFilter = null)
        {
            ISelectionFilter wallSelectionFilter = new SelectionFilter.ElementCategoryFilter(GLOBAL_STATE.GetBuiltinCategoriesOfTool(includeParts).ToArray(), false);

            if (additionalFilter != null)
            {
                return new LogicalAndSelectionFilter(additionalFilter, wallSelectionFilter);
            }
            else
            {
                return wallSelectionFilter;
            }
            
        }


        /// <summary>
        /// Reads only the current selection and never prompts. It returns an empty list when
        /// nothing matches or an exception occurs, so callers can test Count without a null check.
        /// </summary>
        public static List<HostObject> GetHostObjectsFromSelection(UIDocument uiDoc, ISelectionFilter additionalFilter = null)
        {
            List<HostObject> tmpHosts = new List<HostObject>();
            try
            {
                ISelectionFilter wallSelectionFilter = GetHostObjectSelectionFilter();

                if (additionalFilter != null)
                {
                    wallSelectionFilter = new LogicalAndSelectionFilter(wallSelectionFilter, additionalFilter);
                }
                var tmpExisting = SelectionUtils.GetElementsFromSelection(uiDoc, wallSelectionFilter);

                if (tmpExisting.Any())
                {
                    return tmpExisting.Cast<HostObject>().ToList();
                }
            }
            catch
            {

            }
            return tmpHosts;
        }

        /// <summary>
        /// Gets assemblies from the selection or a prompt, then turns each into a
        /// MultiHostAssemblyInstanceInfo. The generic-stack helper is tried first; when it is
        /// absent or returns null, GetFromAssembly with frameAssemblyType is used instead.
        /// </summary>
        public static List<MultiHostAssemblyInstanceInfo> GetAssembliesFromHosts(UIDocument uiDoc, FrameAssemblyType frameAssemblyType, string message = null, GenericStackAssembly genericStackAssemblyHelper=null, ISelectionFilter assemblySelectionFilter=null)
        {
            List<MultiHostAssemblyInstanceInfo> tmpHostAssemblies = new List<MultiHostAssemblyInstanceInfo>();

            if (message==null)
            {
                message = global::Ac.Mui.Localization.GetString("globalMessageSelectFrameAssembly");
            }

            // The helper's filter becomes the extra OR filter, and a caller-supplied assembly
            // filter is ORed with it, widening what can be picked beyond framing assemblies.
            ISelectionFilter filter = genericStackAssemblyHelper?.GetFilter();

            if (assemblySelectionFilter != null)
            {
                filter = new LogicalOrSelectionFilter(assemblySelectionFilter, filter);
            }


            var tmpAssemblies = GetSelectedAssembliesOrPrompt(uiDoc, message, true, filter);

            foreach (AssemblyInstance tmpAssembly in tmpAssemblies)
            {
                MultiHostAssemblyInstanceInfo tmpHostAssembly = genericStackAssemblyHelper?.MakeFramingAssemblyFromGenericAssembly(tmpAssembly);

                if (tmpHostAssembly != null)
                {
                    tmpHostAssemblies.Add(tmpHostAssembly);
                }
                else
                {
                    tmpHostAssemblies.Add(MultiHostAssemblyInstanceInfo.GetFromAssembly(tmpAssembly, frameAssemblyType));
                }
            }

            return tmpHostAssemblies;
        }

        /// <summary>
        /// Same pick as PromptToSelectFramedHost, but limited to the given host types. The
        /// predicate restricts hosts, studs and parts by their host element type, and the category
        /// list restricts what can be picked as a host. excludeIds is passed to all three filters.
        /// </summary>
        public static WallAndFrames PromptToSelectFramedHostByType(UIDocument uiDoc, List<FrameHostType> hostTypes, string selectionMessage = null, IEnumerable<ElementId> excludeIds = null)
        {
            try
            {
                FramingHost tmpFramedHost = null;
                if (string.IsNullOrWhiteSpace(selectionMessage))
                {
                    selectionMessage = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost", "");
                }

                Predicate<Element> hostTypePredicate = ConstructValidHostPredicate(hostTypes);

                ISelectionFilter tmpWallSelectionFilter = new FramedHostObjectSelectionFilter(false, excludeIds, true).SetFrameTypePredicate(hostTypePredicate).SetBuiltinCategoriesOfToolInt(ConstructValidBuiltInCategories(hostTypes));
                ISelectionFilter tmpStudSelectionFilter = new FrameHostStudSelectionFilter(excludeIds).SetFrameTypePredicate(hostTypePredicate);
                ISelectionFilter tmpFramedPartSelectionFilter = new FramedPartSelectionFilter(false, excludeIds).SetFrameTypePredicate(hostTypePredicate);
                LogicalOrSelectionFilter tmpFilter = new LogicalOrSelectionFilter(tmpStudSelectionFilter, tmpWallSelectionFilter, tmpFramedPartSelectionFilter);

                Element tmpSelectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, tmpFilter, selectionMessage);

                // Checked in the order host, stud, part. A stud is resolved to its framed host,
                // and hosts and parts are wrapped directly.
                if (tmpWallSelectionFilter.AllowElement(tmpSelectedElement))
                {
                    tmpFramedHost = new FramingHost(tmpSelectedElement);
                }
                else if (tmpStudSelectionFilter.AllowElement(tmpSelectedElement))
                {
                    tmpFramedHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(tmpSelectedElement);
                }
                else if (tmpFramedPartSelectionFilter.AllowElement(tmpSelectedElement))
                {
                    tmpFramedHost = new FramingHost(tmpSelectedElement);
                }

                if (tmpFramedHost != null)
                {
                    return WallAndFrames.Get(tmpFramedHost);
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Maps host types to Revit categories as long values. For example, FloorFrame and CltFrame
        /// give Floors, Ceilings, Roofs and Walls once each, because DistinctByExt removes the
        /// repeated Floors and Ceilings.
        /// </summary>
        private static List<long> ConstructValidBuiltInCategories(List<FrameHostType> hostTypes)
        {
            List<BuiltInCategory> tmpPossibleCategories = new List<BuiltInCategory>();

            foreach (var frameHostType in hostTypes)
            {
                if (frameHostType == FrameHostType.FloorFrame)
                {
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Floors);
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Ceilings);
                }

                if (frameHostType == FrameHostType.RoofFrame)
                {
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Roofs);
                }

                if (frameHostType == FrameHostType.WallFrame)
                {
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Walls);
                }

                if (frameHostType == FrameHostType.CltFrame)
                {
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Floors);
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Ceilings);
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Roofs);
                    tmpPossibleCategories.Add(BuiltInCategory.OST_Walls);
                }
            }

            return tmpPossibleCategories.DistinctByExt(x => x).Select(x => (long)x).ToList();
        }

        /// <summary>
        /// Returns a predicate that accepts CeilingAndFloor, RoofBase or Wall elements only when a
        /// matching host type or CltFrame is requested. For example, a wall with only RoofFrame
        /// requested gives false, and any other element type always gives false.
        /// </summary>
        private static Predicate<Element> ConstructValidHostPredicate(List<FrameHostType> hostTypes)
        {
           return new Predicate<Element>(x =>
            {
                if (x is CeilingAndFloor)
                {
                    return hostTypes.Contains(FrameHostType.FloorFrame) || hostTypes.Contains(FrameHostType.CltFrame);
                }

                if (x is RoofBase)
                {
                    return hostTypes.Contains(FrameHostType.RoofFrame) || hostTypes.Contains(FrameHostType.CltFrame);
                }

                if (x is Wall)
                {
                    return hostTypes.Contains(FrameHostType.WallFrame) || hostTypes.Contains(FrameHostType.CltFrame);
                }

                return false;
            });
        }


        /// <summary>
        /// Prompts once for a framed host, stud or framed part, skipping excludeIds, and returns
        /// WallAndFrames.Get of the resolved host. Cancelling, an unresolved stud or any exception
        /// returns null.
        /// </summary>
        public static WallAndFrames PromptToSelectFramedHost(UIDocument uiDoc, string selectionMessage = "", IEnumerable<ElementId> excludeIds = null)
        {
            try
            {
                FramingHost tmpFramedHost = null;
                if (string.IsNullOrWhiteSpace(selectionMessage))
                {
                    selectionMessage = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost", "");
                }

                ISelectionFilter tmpWallSelectionFilter = new FramedHostObjectSelectionFilter(false, excludeIds, true);
                ISelectionFilter tmpStudSelectionFilter = new FrameHostStudSelectionFilter(excludeIds);
                ISelectionFilter tmpFramedPartSelectionFilter = new FramedPartSelectionFilter(false, excludeIds);
                LogicalOrSelectionFilter tmpFilter = new LogicalOrSelectionFilter(tmpStudSelectionFilter, tmpWallSelectionFilter, tmpFramedPartSelectionFilter);

                Element tmpSelectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, tmpFilter, selectionMessage);

                if (tmpWallSelectionFilter.AllowElement(tmpSelectedElement))
                {
                    tmpFramedHost = new FramingHost(tmpSelectedElement);
                }
                else if (tmpStudSelectionFilter.AllowElement(tmpSelectedElement))
                {
                    tmpFramedHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(tmpSelectedElement);
                }
                else if (tmpFramedPartSelectionFilter.AllowElement(tmpSelectedElement))
                {
                    tmpFramedHost = new FramingHost(tmpSelectedElement);
                }

                if(tmpFramedHost != null)
                {
                    return WallAndFrames.Get(tmpFramedHost);
                }
            }
            catch
            {
                
            }

            return null;
        }
        
        /// <summary>
        /// Reads the selection with part categories included and wraps every selected element in a
        /// FramingHost. Only when nothing matches does it prompt for one element, using the same
        /// categories and the optional extra filter.
        /// </summary>
        public static List<FramingHost> GetSelectedFrameHostToFrameOrPrompt(UIDocument uiDoc, ISelectionFilter additionalFilter = null)
        {
            //Host only=> Not specifis tool
            List<Element> tmpSelectedElements = SelectionUtils.GetElementsFromSelection(uiDoc, GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(true), additionalFilter);

            //Prompt for single ids
            if(tmpSelectedElements.Count==0)
            {
                Element tmpElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,GetHostObjectSelectionFilter(true, additionalFilter), FramingLocalizationUtils.GetString("globalMessageSelectFrameHost",""));
                if (tmpElement != null)
                {
                    tmpSelectedElements.Add(tmpElement);
                }
            }

            return tmpSelectedElements.Select(x => new FramingHost(x)).ToList();
        }
        
        /// <summary>
        /// Accepts framing assemblies, ORed with an optional extra filter. The selection wins when
        /// it is not empty; otherwise one element is picked if promt is true, and with promt false
        /// an empty selection gives an empty list.
        /// </summary>
        public static List<AssemblyInstance> GetSelectedAssembliesOrPrompt(UIDocument uiDoc, string message, bool promt = true, ISelectionFilter additionalOrFilter=null)
        {
            List<AssemblyInstance> tmpAssemblies = new List<AssemblyInstance>();

            try
            {
                ISelectionFilter filter = new FramingAssemblySelectionFilter(false);
                ISelectionFilter fullFilter = filter;

                if (additionalOrFilter != null)
                {
                    fullFilter = new LogicalOrSelectionFilter(filter, additionalOrFilter);
                }

                List<Element> tmpElements = SelectionUtils.GetElementsFromSelection(uiDoc, fullFilter);

                if (tmpElements!= null && tmpElements.Count > 0)
                {
                    // The Cast assumes that every element accepted by the combined filter is an
                    // AssemblyInstance.
                    tmpAssemblies = tmpElements.Cast<AssemblyInstance>().ToList();
                }
                else if (promt)
                {
                    Element tmpElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, fullFilter, message);

                    if (tmpElement != null)
                    {
                        tmpAssemblies.Add(tmpElement as AssemblyInstance);
                    }
                }
            }
            catch
            {

            }


            return tmpAssemblies;
        }

        /// <summary>
        /// Takes the hosts from the selection through the given filter. When none are selected, it
        /// prompts repeatedly, appending each pick, until a pick yields no host object. The same
        /// host picked twice is added twice.
        /// </summary>
        public static List<FramingHost> GetSelectedOrPromtWithMultiSelect(UIDocument uiDoc, string message, ISelectionFilter filter)
        {
            //Host only=> Not specifis tool
            List<HostObject> tmpSelectedHosts = GetHostObjectsFromSelection(uiDoc, filter);

            //Prompt for single ids
            if (tmpSelectedHosts.Count == 0)
            {
                HostObject tmpHost = null;

                do
                {
                    tmpHost = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, message) as HostObject;
                    if (tmpHost != null)
                    {
                        tmpSelectedHosts.Add(tmpHost);
                    }
                } while (tmpHost != null);
            }

            return tmpSelectedHosts.Select(x => new FramingHost(x)).ToList();
        }


        


        /// <summary>
        /// Temporarily sets the shared GLOBAL_STATE.FRAME_HOST_TYPE so that the host and category
        /// filters follow the requested type. It reads only from the selection without prompting,
        /// keeps the selection, and then restores the previous value.
        /// </summary>
        public static List<WallAndFrames> GetFramesFromSelectionByHostType(UIApplication uiApp, FrameHostType frameHostType)
        {
            FrameHostType tmpCurrent = GLOBAL_STATE.FRAME_HOST_TYPE;

            GLOBAL_STATE.FRAME_HOST_TYPE = frameHostType;

            List<WallAndFrames> tmpWallAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiApp.ActiveUIDocument.Document, uiApp.ActiveUIDocument, "", false, false, false, false, true, false);

            GLOBAL_STATE.FRAME_HOST_TYPE = tmpCurrent;

            return tmpWallAndFrames;
        }

        /// <summary>
        /// Takes parts from the selection, or one picked part, and wraps each as WallAndFrames.Get
        /// of a FramingHost built from the part. AllowPartAssembliesForAllLayerTypes chooses which
        /// part filter applies.
        /// </summary>
        public static List<WallAndFrames> GetSelectedOrPromptForFamedParts(UIDocument uiDoc, string selectionMessage)
        {
            List<WallAndFrames> wallsAndFrames = new List<WallAndFrames>();

            try
            {
                ISelectionFilter tmpPartSelectionFilter = new NonFramedMainLayerPartSelectionFilter();

                if (AllowPartAssembliesForAllLayerTypes)
                {
                    tmpPartSelectionFilter = new NonFramedPartSelectionFilter();
                }

                List<Part> tmpPartsFromSelection= SelectionUtils.GetElementsFromSelection(uiDoc, tmpPartSelectionFilter).Cast<Part>().ToList();

                if (!tmpPartsFromSelection.Any())
                {
                    Part tmpPartFromPromt = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, tmpPartSelectionFilter, selectionMessage) as Part;

                    if (tmpPartFromPromt != null) 
                    {
                        tmpPartsFromSelection.Add(tmpPartFromPromt);
                    }
                }

                if (tmpPartsFromSelection.Any())
                {
                    foreach (var tmpPart in tmpPartsFromSelection)
                    {
                        wallsAndFrames.Add(WallAndFrames.Get(new FramingHost(tmpPart)));
                    }
                }
            }
            catch
            {

            }

            return wallsAndFrames;
        }

        /// <summary>
        /// Converts preselected framed-part assemblies into assembly infos, each paired with the
        /// host built from its main part. Assemblies without a main part are skipped.
        /// </summary>
        public static List<MultiHostAssemblyInstanceInfo> GetAssembliesFromHostsFramedPart(UIDocument uiDoc)
        {

            List<MultiHostAssemblyInstanceInfo> resultAssemblies = new List<MultiHostAssemblyInstanceInfo>();

            // The prompt reuses the localized text stored under "messageSelectWallStudOpening".
            string tmpMessage = FramingLocalizationUtils.GetString("messageSelectWallStudOpening", "");

            try
            {
                ISelectionFilter tmpAssemblySelectionFilter = new FramedPartAssemblySelectionFilter();


                List<AssemblyInstance> tmpAssemblies = SelectionUtils.GetElementsFromSelection(uiDoc, tmpAssemblySelectionFilter).Cast<AssemblyInstance>().ToList();

                foreach (AssemblyInstance assemblyInstance in tmpAssemblies)
                {
                    Part mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(assemblyInstance);

                    if(mainPart != null)
                    {
                        resultAssemblies.Add(new MultiHostAssemblyInstanceInfo(assemblyInstance, new List<WallAndFrames>() { WallAndFrames.Get(new FramingHost(mainPart)) }));
                    }
                }

                List<FramingHost> tmpHosts = new List<FramingHost>();
                // tmpHosts only decides whether to prompt; its contents are not returned. A prompt
                // therefore happens whenever no host is extracted from the assemblies, even if
                // resultAssemblies already holds entries from the selection.
                List<FramingHost> partHosts = ExtractFrameRelatedDataFromElement.GetFrameHostsFromAssemblies(tmpAssemblies, uiDoc.Document, FrameAssemblyType.FramedPart);

                tmpHosts.AddRange(partHosts);

                //Single Selection
                if (tmpHosts.Count == 0)
                {
                    // A single picked assembly is added on the same terms as a preselected one,
                    // and only when its main part resolves.
                    AssemblyInstance tmpSelectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, tmpAssemblySelectionFilter, tmpMessage) as AssemblyInstance;

                    if (tmpSelectedElement != null)
                    {
                        Part mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(tmpSelectedElement);

                        if (mainPart != null)
                        {
                            resultAssemblies.Add(new MultiHostAssemblyInstanceInfo(tmpSelectedElement, new List<WallAndFrames>() { WallAndFrames.Get(new FramingHost(mainPart)) }));
                        }
                    }
                }



            }
            catch
            {

            }

            return resultAssemblies;
        }
    }
}
