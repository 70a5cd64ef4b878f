/*
 * Resolves a stud, framed part, opening or wall that the user has selected or picks in the Revit
 * model into its framing host and the TotalFrame objects describing its framing. Results come back
 * as WallAndFrames, a FrameType classification or grouped lists. Each entry point builds
 * ISelectionFilter instances and first reads the current selection through SelectionUtils. When
 * that selection doesn't give what it needs, it prompts for a pick in the model. It then
 * classifies the element with the same filters and hands frame lookup to
 * ExtractFrameRelatedDataFromElement or TotalFrameUtils. No state is kept between calls, and
 * shorter overloads forward to the fullest variant. Most methods catch every exception and return
 * null, an empty list or FrameType.Unidentified, so callers treat those results as "nothing usable
 * was chosen".
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class WallStudSelectionManager
    {
        /// <summary>
        /// Delegates straight to OpeningUtilities with no exception handling of its own, so a
        /// failure there reaches the caller.
        /// </summary>
        public static HostObject GetFramedHostObjectFromOpening(Document doc, Element element)
        {
            return OpeningUtilities.GetHostObjectFromOpening(element);
        }

        /// <summary>
        /// Reads the StudInfo stored on the stud and resolves its FramingHost in the document. It
        /// returns the parent host only when that host is a Wall. Missing stud info, a non-wall
        /// host or any exception all give null.
        /// </summary>
        public static Wall GetFramedWallFromStud(Document doc, Element stud)
        {
            Wall retWall = null;
            try
            {
                if (stud != null && doc != null)
                {
                    StudInfo studInfo = StudInfo.GetStudInfoFromElement(stud);
                    if (studInfo != null)
                    {
                        FramingHost hostObj = studInfo.GetFrameHost(doc);
                        if (hostObj.ParentHost is Wall)
                        {
                            retWall = hostObj.ParentHost as Wall;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return retWall;
        }

        /// <summary>
        /// Groups studs by the frame they were found in, together with the host those frames belong
        /// to; built by GetSelectedStudsWithFramePairs.
        /// </summary>
        public class FrameHostAndStudsWithFrame
        {
            public FramingHost FrameHost;
            /// <summary>
            /// Each tuple pairs the studs collected for one frame with that frame; the list is
            /// created up front so callers can read it without a null check.
            /// </summary>
            public List<Tuple<List<FamilyInstance>, TotalFrame>> StudsInFrames = new List<Tuple<List<FamilyInstance>, TotalFrame>>();
        }

        /// <summary>
        /// Convenience overload that discards the element that was chosen.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, bool checkFrameForCurrentTool = false, bool selectElementForFuture = false)
        {
            Element selectedElement = null;
            return GetSingleFrameFromStud(uiDoc, out selectedElement, checkFrameForCurrentTool, selectElementForFuture);
        }

        /// <summary>
        /// Uses the current selection when it holds exactly one matching element and otherwise
        /// prompts. A stud gets its host and frame from the stud data, while any other accepted
        /// element is treated as a frame host in its own right.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out Element selectedElement, bool checkFrameForCurrentTool = false, bool selectElementForFuture = false)
        {
            selectedElement = null;
            try
            {
                ISelectionFilter studFilter = new StudSelectionFilter();
                var studPartFilter = new FramedPartSelectionFilter(false);

                // The replacement filter is also the one that later decides which branch builds
                // the result, so this flag changes both what can be picked and how it is
                // interpreted.
                if (checkFrameForCurrentTool)
                {
                    studFilter = new FrameHostStudSelectionFilter();
                }

                // An element is accepted when either the stud filter or the framed-part filter
                // accepts it.
                ISelectionFilter finalFilter = new LogicalOrSelectionFilter(studFilter, studPartFilter);
                List<Element> selectedElements = SelectionUtils.GetElementsFromSelection(uiDoc, finalFilter);
                // Zero or several matching preselected elements both fall through to the prompt;
                // only a single match is taken without asking.
                if (selectedElements.Count == 1)
                {
                    selectedElement = selectedElements[0];
                }
                else
                {
                    XYZ pickedPoint;
                    selectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, finalFilter, FramingLocalizationUtils.GetString("messagSelectFrameElement"), out pickedPoint);
                    // Writing the pick back into the selection lets a later read of the selection
                    // in the same command see it. Only the prompt path needs this, since a
                    // preselected element is already selected.
                    if (selectElementForFuture)
                    {
                        uiDoc.Selection.SetElementIds(new[] { selectedElement.Id });
                    }
                }
                if (selectedElement != null)
                {
                    // An element that passed only the framed-part filter is wrapped in a
                    // FramingHost and resolved through WallAndFrames.Get instead of through stud
                    // data.
                    if (studFilter.AllowElement(selectedElement))
                    {
                        return ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(selectedElement);
                    }
                    else
                    {
                        return WallAndFrames.Get(new FramingHost(selectedElement));
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when nothing was chosen or an exception was caught.
            return null;
        }

        /// <summary>
        /// Classifies the chosen element as a join, an opening or a plain frame, in that order of
        /// precedence, and returns the matching FrameType. The out parameters carry the element,
        /// the opening and its UID, and the host with its frames.
        /// </summary>
        public static FrameType GetSingleFrameOrOpeningOrJoinFromStud(UIDocument uiDoc, out Element selectedElement, out string openingUid, out WallAndFrames frameOpeningOrJoin, out Element selectedOpening, bool checkFrameForCurrentTool = false, bool selectElementForFuture = false)
        {
            // Every out parameter is reset first so each exit, including the exception path,
            // leaves them defined.
            openingUid = null;
            frameOpeningOrJoin = null;
            selectedElement = null;
            selectedOpening = null;
            try
            {
                ISelectionFilter openingFilter = new OpeningSelectionFilter(true, false);
                ISelectionFilter studsInOpeningFilter = new StudInOpeningSelectionFilter();
                ISelectionFilter studFilter = new StudSelectionFilter();
                ISelectionFilter studPartFilter = new FramedPartSelectionFilter(false);
                // This join filter wraps its own plain stud filter, so checkFrameForCurrentTool
                // doesn't affect it.
                ISelectionFilter studInJoinFilter = new StudInJoinSelectionFilter(new StudSelectionFilter());

                if (checkFrameForCurrentTool)
                {
                    studFilter = new FrameHostStudSelectionFilter();
                }

                // Any of the five filters can accept the element, both for the preselection read
                // and for the prompt.
                ISelectionFilter finalFilter = new LogicalOrSelectionFilter(studFilter, studPartFilter, openingFilter, studsInOpeningFilter, studInJoinFilter);
                List<Element> selectedElements = SelectionUtils.GetElementsFromSelection(uiDoc, finalFilter);
                if (selectedElements.Count == 1)
                {
                    selectedElement = selectedElements[0];
                }
                else
                {
                    XYZ pickedPoint;
                    selectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, finalFilter, FramingLocalizationUtils.GetString("messagSelectFrameElement"), out pickedPoint);
                    if (selectElementForFuture)
                    {
                        uiDoc.Selection.SetElementIds(new[] { selectedElement.Id });
                    }
                }
                if (selectedElement != null)
                {
                    // A preliminary host-and-frame pair is built here for the join test; it needs
                    // both the host and the frame to be found.
                    FramingHost selectedStudFrameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(selectedElement);
                    TotalFrame retFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(selectedElement);
                    if (selectedStudFrameHost != null && retFrame != null)
                    {
                        frameOpeningOrJoin = new WallAndFrames(selectedStudFrameHost);
                        frameOpeningOrJoin.AddFrame(retFrame);
                    }

                    // The join test uses only the first frame and only runs for family instances
                    // that resolved to at least one frame.
                    if (selectedElement != null && selectedElement is FamilyInstance && frameOpeningOrJoin != null && frameOpeningOrJoin.FrameHost != null && frameOpeningOrJoin.Frames != null && frameOpeningOrJoin.Frames.Count > 0)
                    {
                        TJoinInfo tJoin = frameOpeningOrJoin.Frames[0].FindTJoinByStud(selectedElement.UniqueId);
                        EndFrameSegment endSegment = frameOpeningOrJoin.Frames[0].FindEndSegmentByStud(selectedElement.UniqueId, out int segmentIndex);
                        // With no main layer, the host is reported as structurally changed and the
                        // join test is skipped. Classification then goes on to the opening and
                        // frame checks instead of returning Join.
                        if (frameOpeningOrJoin.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(frameOpeningOrJoin.FrameHost);
                        }
                        else if (tJoin != null || endSegment != null)
                        {
                            // A stud that belongs to a T-join or an end segment of the first frame
                            // is reported as a join; frameOpeningOrJoin then holds that single
                            // frame.
                            return FrameType.Join;
                        }

                    }

                    var tmpElement = selectedElement;
                    // For a stud inside an opening, the opening element is looked up. If it can't
                    // be found in the document, the UID stored on the stud still marks the result
                    // as an opening.
                    if (studsInOpeningFilter.AllowElement(tmpElement))
                    {
                        selectedOpening = ExtractFrameRelatedDataFromElement.GetFramedOpeningFromStud(uiDoc.Document, tmpElement);
                        // Overwrites the preliminary pair with the full host-and-frames lookup for
                        // the stud.
                        frameOpeningOrJoin = ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(tmpElement);
                        if (selectedOpening == null)
                        {
                            openingUid = StudInfo.GetStudInfoFromElement(tmpElement).OpeningUID;
                        }
                    }
                    else if (openingFilter.AllowElement(tmpElement))
                    {
                        // The opening is recorded before its host is read, so an exception in the
                        // host lookup still leaves the element classified as an opening, though
                        // without frames.
                        try
                        {
                            selectedOpening = tmpElement;
                            HostObject wall = HostUtils.GetHost(selectedOpening) as HostObject;
                            if (wall != null)
                            {
                                var frames = TotalFrameUtils.GetTotalFramesFromElement(wall);
                                if (frames != null && frames.Count > 0)
                                {
                                    // The host and frames are set only when the host has at least
                                    // one frame.
                                    frameOpeningOrJoin = new WallAndFrames(wall);
                                    frameOpeningOrJoin.Frames = frames;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // A resolved opening's own UniqueId takes precedence over the UID read from
                    // the stud info.
                    if (selectedOpening != null)
                    {
                        openingUid = selectedOpening.UniqueId;
                    }

                    if (openingUid != null)
                    {
                        return FrameType.Opening;
                    }
                    else
                    {
                        // The frame branches mirror GetSingleFrameFromStud and replace the
                        // preliminary pair built for the join test.
                        if (studFilter.AllowElement(tmpElement))
                        {
                            frameOpeningOrJoin = ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(selectedElement);
                            return FrameType.Frame;
                        }
                        else
                        {
                            frameOpeningOrJoin = WallAndFrames.Get(new FramingHost(selectedElement));
                            return FrameType.Frame;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when nothing was chosen or an exception was caught.
            return FrameType.Unidentified;
        }

        /// <summary>
        /// Overload taking a caption and filter that discards the picked point. Its
        /// includePreSelectedElements defaults to false, unlike the true default on the full
        /// overload it calls.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance stud, string promptCaption, ISelectionFilter studFilter, bool includePreSelectedElements = false, bool allowOnlyToolsCategories = false, bool getAllFramesOfStudHost = false)
        {
            XYZ pickedPoint;
            return GetSingleFrameFromStud(uiDoc, out stud, out pickedPoint, includePreSelectedElements, promptCaption, studFilter, allowOnlyToolsCategories, getAllFramesOfStudHost);
        }

        /// <summary>
        /// Tries a single preselected stud first, then prompts. It can optionally restrict hosts to
        /// those GLOBAL_STATE accepts and can return every frame of the stud's host instead of just
        /// the stud's own frame.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance stud, out XYZ pickedPoint, bool includePreSelectedElements = true, string promptCaption = "", ISelectionFilter studFilter = null, bool allowOnlyToolsCategories = false, bool getAllFramesOfStudHost = false)
        {
            stud = null;
            pickedPoint = null;
            WallAndFrames retFrame = null;
            try
            {
                // A null filter falls back to the plain stud filter.
                if (studFilter == null)
                {
                    studFilter = new StudSelectionFilter();
                }

                List<FamilyInstance> selectedStuds = new List<FamilyInstance>();

                // When preselection is not wanted, the selection is cleared so the prompt starts
                // empty; otherwise preselected studs matching the filter are read.
                if (!includePreSelectedElements)
                {
                    SelectionUtils.ClearSelection(uiDoc);
                }
                else
                {
                    selectedStuds = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, studFilter);
                }

                // The list is not trimmed after the message, so a count other than one skips the
                // direct path and falls through to the prompt.
                if (selectedStuds.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageSelectSingleElement"), System.Windows.Forms.MessageBoxIcon.Information, true, false);
                }
                if (selectedStuds.Count == 0)
                {
                    if (!includePreSelectedElements)
                    {
                        selectedStuds.Clear();
                        SelectionUtils.ClearSelection(uiDoc);

                    }
                    if (selectedStuds.Count > 1)
                    {
                        MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageSelectSingleElement"), System.Windows.Forms.MessageBoxIcon.Information, true, false);
                    }
                }

                // A single preselected stud is resolved directly, with getAllFramesOfStudHost
                // deciding whether every frame of its host is returned.
                if (selectedStuds.Count == 1)
                {
                    stud = selectedStuds[0];
                    retFrame = ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(stud, null, getAllFramesOfStudHost);
                    // A host that GLOBAL_STATE rejects discards this result, which sends the user
                    // on to the prompt below.
                    if (retFrame != null & allowOnlyToolsCategories)
                    {
                        if (!GLOBAL_STATE.IsValidFrameHostPredicate()(retFrame.FrameHost.ParentHost))
                        {
                            retFrame = null;
                        }
                    }
                }

                // The prompt also runs when a preselected stud existed but its frame could not be
                // resolved or its host was rejected.
                if (retFrame == null)
                {
                    if (string.IsNullOrWhiteSpace(promptCaption))
                    {
                        promptCaption = FramingLocalizationUtils.GetString("messageSelectWallStudOpening");
                    }
                    Element selectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, studFilter, promptCaption, out pickedPoint);
                    if (studFilter.AllowElement(selectedElement))
                    {
                        FramingHost studFrameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(selectedElement);
                        // At the prompt stage a rejected host shows a warning and ends the call
                        // with null instead of prompting again.
                        if (studFrameHost != null & allowOnlyToolsCategories)
                        {
                            if (!GLOBAL_STATE.IsValidFrameHostPredicate()(studFrameHost.ParentHost))
                            {
                                MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageWrongFramingHost") + "." + Environment.NewLine + FramingLocalizationUtils.GetString("messageSelectWallStudOpening"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                                stud = null;
                                return null;
                            }
                        }
                        TotalFrame retFramedPart = null;
                        // A filter implementing ICachedFramesGet supplies the frame itself, and
                        // getAllFramesOfStudHost is not applied on that branch.
                        if (studFilter is ICachedFramesGet)
                        {
                            retFramedPart = (studFilter as ICachedFramesGet).GetFrame(selectedElement);
                        }
                        else
                        {
                            // This branch returns the full lookup directly, so it skips the
                            // host-and-frame check that follows.
                            if (getAllFramesOfStudHost)
                            {
                                stud = selectedElement as FamilyInstance;
                                return ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(selectedElement, null, getAllFramesOfStudHost);
                            }
                            else
                            {
                                retFramedPart = ExtractFrameRelatedDataFromElement.GetFrameFromStud(selectedElement);
                            }
                        }
                        // Both the host and the frame are needed; otherwise retFrame and stud stay
                        // null.
                        if (studFrameHost != null && retFramedPart != null)
                        {
                            retFrame = new WallAndFrames(studFrameHost);
                            retFrame.AddFrame(retFramedPart);
                            stud = selectedElement as FamilyInstance;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Null when nothing usable was picked or an exception was caught.
            return retFrame;
        }

        /// <summary>
        /// Groups selected studs by frame. For example, with studs A and B in frame F and stud C in
        /// frame G, A creates an entry holding F, B joins A's list because the predicate accepts it
        /// for F, and C triggers a new lookup and its own entry. Entries are never merged
        /// afterwards, so each holds exactly one frame tuple, and two frames of the same host
        /// produce two entries.
        /// </summary>
        public static List<FrameHostAndStudsWithFrame> GetSelectedStudsWithFramePairs(UIDocument uiDoc, ISelectionFilter studFilter = null, string promptCaption = ""
            , Func<TotalFrame, Element, bool> belongsToFramePredicate = null, bool allowArcFrameHosts = false, bool allowPreselectedElements = true, bool throwExceptionIfNothingSelected = false)
        {
            List<FrameHostAndStudsWithFrame> frameHostAndStudsWithFrame = new List<FrameHostAndStudsWithFrame>();
            try
            {
                // Clearing first means only a prompted pick can supply studs.
                if (!allowPreselectedElements)
                {
                    SelectionUtils.ClearSelection(uiDoc);
                }
                if (studFilter == null)
                {
                    studFilter = new StudSelectionFilter();
                }
                List<FamilyInstance> selectedStuds = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, studFilter);


                // The prompt runs only when no matching stud was preselected, so at most one stud
                // comes from it.
                if (!selectedStuds.Any())
                {
                    Element selectedElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, studFilter, promptCaption, true);
                    if (selectedElement != null)
                    {
                        selectedStuds.Add(selectedElement as FamilyInstance);
                    }
                }

                if (selectedStuds.Any())
                {
                    // The default predicate treats a stud as belonging to a frame when that frame
                    // has any segment whose beam UID equals the stud's UniqueId; the segment type
                    // it reports is discarded.
                    if (belongsToFramePredicate == null)
                    {
                        belongsToFramePredicate = (frame, element) =>
                        {
                            return frame.FindAnySegmentByBeamUid(element.UniqueId, out StudType tmp) != null;
                        };
                    }

                    foreach (var stud in selectedStuds)
                    {
                        // FindIndex gives -1 when no earlier entry has a frame that accepts this
                        // stud, and the stud then needs its own lookup.
                        int studHostPairIndx = frameHostAndStudsWithFrame.FindIndex((x) => (x.StudsInFrames.Any((y) => belongsToFramePredicate(y.Item2, stud))) );
                        if (studHostPairIndx != -1)
                        {
                            // The frame is searched again inside the matching entry to find the
                            // stud list the stud belongs to.
                            int frameIndx = frameHostAndStudsWithFrame[studHostPairIndx].StudsInFrames.FindIndex((y) => belongsToFramePredicate(y.Item2, stud));
                            frameHostAndStudsWithFrame[studHostPairIndx].StudsInFrames[frameIndx].Item1.Add(stud); 
                            continue;
                        }

                        // The membership predicate is passed on so the lookup picks a frame by the
                        // same rule used for grouping.
                        WallAndFrames currentFrameHostWithFrame = ExtractFrameRelatedDataFromElement.GetFrameAndHostFromStud(stud, belongsToFramePredicate);
                        if (currentFrameHostWithFrame != null)
                        {
                            // One arc host discards every stud grouped so far. Because this return
                            // leaves the method early, it yields an empty list even when
                            // throwExceptionIfNothingSelected is set.
                            if (!allowArcFrameHosts && WallAndFramesExtensions.IsArc(currentFrameHostWithFrame))
                            {
                                return new List<FrameHostAndStudsWithFrame>();
                            }

                            // Only the first frame of the lookup is kept for the new entry.
                            frameHostAndStudsWithFrame.Add(new FrameHostAndStudsWithFrame() { FrameHost = currentFrameHostWithFrame.FrameHost, 
                                StudsInFrames = new List<Tuple<List<FamilyInstance>, TotalFrame>>() { new Tuple<List<FamilyInstance>, TotalFrame>(new List<FamilyInstance>() { stud }, currentFrameHostWithFrame.Frames.FirstOrDefault()) } });
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Caught exceptions also leave the list empty, so with the flag set a failure surfaces
            // here as a cancellation.
            if (throwExceptionIfNothingSelected && !frameHostAndStudsWithFrame.Any())
            {
                throw new OperationCanceledException();
            }
            return frameHostAndStudsWithFrame;

        }

        /// <summary>
        /// Overload that drops the invalid-stud output; each flag is passed by position into the
        /// parameter of the same name, even though the two overloads declare them in a different
        /// order.
        /// </summary>
        public static List<WallAndFrames> GetWallsAndFramesFromStudOrWall(
            Document doc, UIDocument uiDoc, string selectionMessage = "", bool takeAllFrames = false, bool skipFramedWallChecking = false, bool useFrameHostOnlyIfAvailable = false)
        {
            List<StudInfo> invalidStuds = new List<StudInfo>();
            return GetWallsAndFramesFromStudOrWall(doc, uiDoc, out invalidStuds, selectionMessage, takeAllFrames, useFrameHostOnlyIfAvailable, skipFramedWallChecking);
        }

        /// <summary>
        /// Collects walls from the selection, then adds walls reached through selected studs and
        /// openings and attaches their frames. It prompts for one pick only when that finds
        /// nothing. Studs whose wall or frame can't be resolved are returned through invalidStuds.
        /// </summary>
        public static List<WallAndFrames> GetWallsAndFramesFromStudOrWall(
            Document doc, UIDocument uiDoc, out List<StudInfo> invalidStuds, string selectionMessage = "", bool takeAllFrames = false, bool useFrameHostOnlyIfAvailable = false, bool skipFramedWallChecking = false)
        {
            invalidStuds = new List<StudInfo>();
            if (string.IsNullOrWhiteSpace(selectionMessage))
            {
                selectionMessage = FramingLocalizationUtils.GetString("messageSelectWallStudOpening");
            }
            List<WallAndFrames> retWallFrames = new List<WallAndFrames>();
            try
            {
                
                FrameHostStudSelectionFilter studFilter = new FrameHostStudSelectionFilter();
                ISelectionFilter openingFilter = new OpeningSelectionFilter(true, false);
                var wallFilter = new FramedHostObjectSelectionFilter(skipFramedWallChecking);



                // Without skipFramedWallChecking, a selected wall is kept only when it has frame
                // info and the UID stored in that info equals its own UniqueId. Each wall is kept
                // once.
                List<Wall> selectedWalls = WallSelectionManager.GetWallsFromSelection(uiDoc);
                List<HostObject> selectedElements = new List<HostObject>();
                HostObject tmpWall = null;

                if (selectedWalls != null && selectedWalls.Count > 0)
                {
                    foreach (Wall wall in selectedWalls)
                    {
                        if (wall != null)
                        {
                            // Skipping the check adds the wall with no frame-info test and no
                            // duplicate test.
                            if (skipFramedWallChecking)
                            {
                                selectedElements.Add(wall);
                            }
                            else
                            {
                                string uid = "";
                                if (TotalFrameUtils.HasFrameInfo(wall, out uid) && wall.UniqueId == uid && !selectedElements.Any((x) => (x != null && x.Id == wall.Id)))
                                {
                                    selectedElements.Add(wall);
                                }
                            }
                            
                        }
                    }
                }

                // When useFrameHostOnlyIfAvailable is set and walls were found, selected studs and
                // openings are ignored; in every other case they are read.
                var tmpUseFrameHostOnlyIfAvailable = true;
                if (useFrameHostOnlyIfAvailable && selectedElements.Count > 0)
                {
                    tmpUseFrameHostOnlyIfAvailable = false;
                }

                if (tmpUseFrameHostOnlyIfAvailable)
                {
                    List<FamilyInstance> selectedFramedStuds = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, studFilter);
                    List<FamilyInstance> selectedOpenings = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, openingFilter);

                    if (selectedFramedStuds != null && selectedFramedStuds.Count > 0)
                    {
                        foreach (FamilyInstance stud in selectedFramedStuds)
                        {
                            // A stud needs both a wall and a frame; otherwise its StudInfo is
                            // recorded as invalid.
                            tmpWall = GetFramedWallFromStud(doc, stud);
                            var studFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud, null);
                            if (tmpWall != null && studFrame != null)
                            {
                                // One entry is kept per wall, whichever of its studs came first.
                                if (!retWallFrames.Any((x) => (x != null && x.FrameHost.ParentHost.Id == tmpWall.Id)))
                                {
                                    retWallFrames.Add(new WallAndFrames(tmpWall));
                                }
                                // With takeAllFrames each stud reloads the wall's full frame list;
                                // otherwise only the stud's own frame is added to the entry.
                                if (!takeAllFrames)
                                {
                                    retWallFrames.First((x) => (x.FrameHost.ParentHost.Id == tmpWall.Id)).AddFrame(studFrame);
                                }
                                else
                                {
                                    retWallFrames.First((x) => (x.FrameHost.ParentHost.Id == tmpWall.Id)).Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);
                                }
                            }
                            else
                            {
                                invalidStuds.Add(StudInfo.GetStudInfoFromElement(stud));
                            }
                        }
                    }

                    // Only openings hosted by a wall with frame info add that wall, and only once.
                    if (selectedOpenings != null && selectedOpenings.Count > 0)
                    {
                        foreach (FamilyInstance opening in selectedOpenings)
                        {
                            if (opening != null && opening.Host != null && opening.Host is Wall)
                            {
                                tmpWall = opening.Host as Wall;
                                if (TotalFrameUtils.HasFrameInfo(tmpWall))
                                {
                                    if (!selectedElements.Any((x) => (x != null && x.Id == tmpWall.Id)))
                                    {
                                        selectedElements.Add(tmpWall);
                                    }
                                }
                            }
                        }
                    }
                }

                // Every collected wall gets all of its frames, replacing frames gathered through
                // studs. A wall that was selected together with one of its studs therefore ends up
                // with all its frames.
                foreach (var wall in selectedElements)
                {
                    var existingWallAndFramesWithFrameHost = retWallFrames.FirstOrDefault((x) => (x.FrameHost.ParentHost.Id == wall.Id));

                    if (existingWallAndFramesWithFrameHost != null)
                    {
                        existingWallAndFramesWithFrameHost.Frames = TotalFrameUtils.GetTotalFramesFromElement(wall);
                    }
                    else
                    {
                        var wallAndFrames = new WallAndFrames(wall);
                        wallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(wall);
                        retWallFrames.Add(wallAndFrames);
                    }

                }

                // The prompt runs only when nothing was found and no stud was invalid, so a single
                // invalid stud suppresses it.
                if (retWallFrames.Count == 0 && invalidStuds.Count == 0)
                {
                    LogicalOrSelectionFilter filter = new LogicalOrSelectionFilter(studFilter, openingFilter, wallFilter);
                    Element element = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, selectionMessage);
                    // The element is checked against the wall filter first, then the stud filter,
                    // then the opening filter.
                    if (wallFilter.AllowElement(element))
                    {
                        tmpWall = element as Wall;
                    }
                    else if (studFilter.AllowElement(element))
                    {
                        tmpWall = GetFramedWallFromStud(doc, element);
                        var studFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(element, null);
                        if (tmpWall != null && studFrame != null)
                        {
                            WallAndFrames wallAndFrames = new WallAndFrames(tmpWall);
                            if (!takeAllFrames)
                            {
                                wallAndFrames.AddFrame(studFrame);
                            }
                            else
                            {
                                wallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);
                            }

                            retWallFrames.Add(wallAndFrames);
                        }
                        else
                        {
                            invalidStuds.Add(StudInfo.GetStudInfoFromElement(element));
                        }
                        // Resetting tmpWall keeps the stud result from being added a second time
                        // below.
                        tmpWall = null;
                    }
                    else if (openingFilter.AllowElement(element))
                    {
                        // The opening's host comes from OpeningUtilities and is any HostObject,
                        // not only a Wall.
                        tmpWall = GetFramedHostObjectFromOpening(doc, element);
                    }

                    // Walls reached directly or through an opening always get their full frame
                    // list.
                    if (tmpWall != null)
                    {
                        var wallAndFrames = new WallAndFrames(tmpWall);
                        wallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(tmpWall);
                        retWallFrames.Add(wallAndFrames);
                    }

                }


            }
            catch (Exception)
            {
            }
            // Empty when nothing usable was chosen or an exception was caught.
            return retWallFrames;
        }


        /// <summary>
        /// Prompts for one stud and returns null when the pick fails, is cancelled or is not a
        /// FamilyInstance.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, string message)
        {
            try
            {
                ISelectionFilter filter = new StudSelectionFilter();
                return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, message) as FamilyInstance;
            }
            catch (Exception)
            {
            }
            return null;
        }
        
        /// <summary>
        /// Overload that discards the picked point.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, string message, ISelectionFilter additionalFilter)
        {
            XYZ pickedPoint;
            return GetSingleStud(uiDoc, out pickedPoint, message, additionalFilter);
        }

        /// <summary>
        /// The pick must pass both the stud filter and the caller's filter; clearBeforeSelection is
        /// passed to the prompt.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out XYZ pickedPoint, string message, ISelectionFilter aditionalFilter, bool clearBeforeSelection = true)
        {
            pickedPoint = null;
            try
            {
                ISelectionFilter studFilter = new StudSelectionFilter();
                LogicalAndSelectionFilter studAndOtherFilter = new LogicalAndSelectionFilter(new List<ISelectionFilter>() { studFilter, aditionalFilter });
                return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, studAndOtherFilter, message, out pickedPoint, clearBeforeSelection) as FamilyInstance;
            }
            catch (Exception)
            {
            }
            return null;

        }

        /// <summary>
        /// Only the caller's filter decides what can be picked; the result is null unless the pick
        /// is a FamilyInstance.
        /// </summary>
        public static FamilyInstance GetSingleStudOrInstance(UIDocument uiDoc, out XYZ pickedPoint, string message, ISelectionFilter filter)
        {
            pickedPoint = null;
            try
            {
                return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, message, out pickedPoint) as FamilyInstance;
            }
            catch (Exception)
            {
            }
            return null;

        }

    }
}
