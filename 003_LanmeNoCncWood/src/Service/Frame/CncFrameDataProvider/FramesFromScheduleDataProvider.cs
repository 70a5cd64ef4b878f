/*
 * Builds WallAndFrames records for CNC export from the elements listed in the active schedule
 * view. The schedule's elements are read through ScheduleElementsProvider and then narrowed to
 * walls, floors or roofs by the global frame host mode. If that yields nothing,
 * ExtractPossibleFrames looks among the rows for studs and traces each one back to its framed
 * host, so a schedule of framing members still leads to its hosts. Each host is then converted the
 * same way as on the all-frames path. Any exception inside Provide ends the call with whatever was
 * gathered so far.
 */
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CncWood.Service.ProgressMessages;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;

public class FramesFromScheduleDataProvider : ICncFrameDataProvider<
        WallAndFrames>
{
    public List<WallAndFrames>
        Provide(
            DocumentContainer docH)
    {
        List<Element> elemsOfBAndH = null;

        List<WallAndFrames> data = new();

        try
        {
            // A view that is not a schedule ends the call early with a message and an empty list,
            // before any progress window is shown.
            if (docH.Doc.ActiveView.ViewType != ViewType.Schedule)
            {
                MessageBoxUtilities.
                    ShowMessage1(
                        Ac.Mui.Localization.GetString("messageNotAScheduleViewForFunction"),
                        MessageBoxIcon.Information);

                return data;
            }

            ProgressUtilities.Show(Core.CommandName, true);
            ProgressUtilities.SetStatus(ProgressMessagesService.GetMessage("AllFramesExtraction"));
            ScheduleElementsProvider elemsProvider = new ScheduleElementsProvider(docH);
            // If Provide returns null, the null-conditional leaves viewElements null, and the next
            // check treats it as empty.
            List<IBimElement> viewElements = elemsProvider.Provide(docH.Doc.ActiveView as ViewSchedule)?.
                ToList();
            if (CollectionUtils.IsNullOrEmptyIList(viewElements))
            {
                // Returns with no message when the schedule has no readable elements.
                return data;
            }

            // Each case runs the same filter with a different category: walls for WallSelection,
            // floors for RoofSelection, roofs for CeilingSelection; other modes leave elemsOfBAndH
            // null.
            switch (GLOBAL_STATE.FRAME_HOST_TYPE)
            {
                case FrameHostType.WallSelection:

                    elemsOfBAndH = viewElements.FindAll(x =>
                    {
                        Element elem = x.E;

                        if (elem == null)
                        {
                            return false;
                        }

                        // The built-in category value is cast to long so it can be compared with
                        // the element's category id from IntOrLong.
                        return elem.Category.Id.IntOrLong() ==
                            (long)BuiltInCategory.OST_Walls;
                    })?.
                        Select(x => x.E)?.
                        ToList();

                    break;

                case FrameHostType.RoofSelection:

                    elemsOfBAndH = viewElements.FindAll(x =>
                    {
                        Element elem = x.E;

                        if (elem == null)
                        {
                            return false;
                        }

                        return elem.Category.Id.IntOrLong() ==
                            (long)BuiltInCategory.OST_Floors;
                    })?.
                        Select(x => x.E)?.
                        ToList();

                    break;

                case FrameHostType.CeilingSelection:

                    elemsOfBAndH = viewElements.FindAll(x =>
                    {
                        Element elem = x.E;

                        if (elem == null)
                        {
                            return false;
                        }

                        return elem.Category.Id.IntOrLong() ==
                            (long)BuiltInCategory.OST_Roofs;
                    })?.
                        Select(x => x.E)?.
                        ToList();

                    break;
            }

            // This is the fallback for schedules that list framing members rather than hosts. The
            // hosts found behind studs replace the empty list, and only their DirectFrameHost
            // elements are kept, because the loop below rebuilds the frame data from each host.
            if (CollectionUtils.IsNullOrEmptyIList(elemsOfBAndH))
            {
                List<WallAndFrames> possibleFrames = ExtractPossibleFrames(docH, viewElements);

                if (!CollectionUtils.IsNullOrEmptyIList(possibleFrames))
                {
                    elemsOfBAndH =
                        possibleFrames?.
                            Select(x => x.FrameHost.DirectFrameHost)?.
                            ToList();
                }
            }
            ProgressUtilities.SetStatus("");
            if (!CollectionUtils.IsNullOrEmptyIList(elemsOfBAndH))
            {
                int i = 0;
                foreach (Element elem in elemsOfBAndH)
                {
                    // Gets a one-based counter, the total and the element id, so the second of
                    // five hosts reports 2, 5 and its id.
                    ProgressUtilities
                            .SetStatus(
                                string.Format(
                                    ProgressMessagesService.GetMessage("MainFrameExtraction"),
                                    ++i,
                                    elemsOfBAndH.Count,
                                    elem.Id.IntOrLong()));
                    // A failure on one host only skips it, and the outer catch is not reached.
                    try
                    {
                        // Trusses and beam systems become a record straight from their
                        // FramingHost, with no main frame lookup.
                        if (elem is Truss || elem is BeamSystem)
                        {
                            FramingHost frameHost = new FramingHost(elem);

                            data.

                                Add(
                                new WallAndFrames(frameHost));

                            continue;
                        }
                        if (!(elem is HostObject))
                        {
                            continue;
                        }
                        else
                        {
                            FramingHost frameHost = new FramingHost(elem);

                            WallAndFrames mainFrame =
                                WallAndFrames.GetMainFrame(frameHost);

                            // The wood log frame is tried only when no main frame exists and the
                            // host has frame info; otherwise the host contributes nothing.
                            if (
                                mainFrame == null &&
                                TotalFrameUtils.HasFrameInfo(
                                    frameHost))
                            {
                                mainFrame =
                                    WallAndFrames.GetWoodLogFrame(frameHost);
                            }

                            if (mainFrame != null)
                            {
                                data.Add(mainFrame);
                            }
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            ProgressUtilities.Hide();

            if (CollectionUtils.IsNullOrEmptyIList(
                    data))
            {
                // The rafter message appears only in RafterSelection mode; every other mode gets
                // the generic no-frames message.
                if (GLOBAL_STATE.FRAME_HOST_TYPE ==
                    FrameHostType.RafterSelection)
                {
                    MessageBoxUtilities.
                        ShowMessage1(
                            Ac.Mui.Localization.GetString("messageNoRafterSystemsForExport"),
                            MessageBoxIcon.Information);
                }
                else
                {
                    MessageBoxUtilities.
                        ShowMessage1(
                            Ac.Mui.Localization.GetString("messageNoFramesForExport"),
                            MessageBoxIcon.Information);
                }
            }

            // The selection is cleared only on this path; the early returns above leave it as it
            // was.
            SelectionUtils.ClearSelection(docH.ActiveUiDocument);
        }
        catch (Exception ex)
        {
        }
        finally
        {
            ProgressUtilities.Hide();
        }

        return data;
    }

    /// <summary>
    /// Walks the schedule elements in order and returns one WallAndFrames for each framed host
    /// reached through a stud. alreadyCollected grows along the way with each visited element, each
    /// host and every element id of a collected frame, and both selection filters are built from
    /// this list. An exception stops the walk and returns the frames found so far.
    /// </summary>
    private List<WallAndFrames>
        ExtractPossibleFrames(
            DocumentContainer docH,
            List<IBimElement> viewElements)
    {
        List<WallAndFrames> data = new();

        try
        {
            List<ElementId> alreadyCollected = new();

            for (int i = 0; i < viewElements.Count; i++)
            {
                // A new stud filter is built for each element so it works with the current
                // alreadyCollected list; only elements it allows are traced to a host.
                if (
                    ((ISelectionFilter)new FrameHostStudSelectionFilter(
                            alreadyCollected)).
                        AllowElement(
                            viewElements[i].E))
                {
                    ISelectionFilter framedHostObjFilter =
                        new FramedHostObjectSelectionFilter(false,
                            alreadyCollected, true);

                    // May return null when no framed host is found for the element, and the host
                    // filter check is then skipped.
                    FramingHost framedHost =
                        ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(viewElements[i].E);

                    if (
                        framedHost != null && framedHostObjFilter.AllowElement(framedHost
                            .DirectFrameHost))
                    {
                        // WallAndFrames.Get may return null; then no frame is added, but the host
                        // id is still recorded just below.
                        WallAndFrames wallAndFrames = WallAndFrames.Get(framedHost);

                        if (wallAndFrames != null)
                        {
                            alreadyCollected.
                                AddRange(FrameAnalyzerFactoryUtils.CollectWallAndFrameElementsIds(
                                        wallAndFrames));

                            data.Add(wallAndFrames);
                        }
                        alreadyCollected.
                            Add(framedHost.DirectFrameHost.Id);
                    }
                }
                // Every visited element is recorded after its check, whether it was allowed or
                // not, so the filters built for later elements see it.
                if (viewElements[i].E != null)
                {
                    alreadyCollected.
                        Add(viewElements[i].E.Id);
                }
            }
        }
        catch (Exception ex)
        {
        }
        return data;
    }
}
