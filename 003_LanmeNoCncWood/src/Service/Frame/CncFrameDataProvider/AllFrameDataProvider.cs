/*
 * Gathers every wall, floor or roof in the document, picked by the global frame host mode, and
 * turns each one into a WallAndFrames record for CNC export. A progress window opens before
 * collection, and its status text is updated for each element with a counter and the element id.
 * Trusses and beam systems are wrapped directly. Other host objects yield their main frame, or a
 * wood log frame when no main frame exists but frame info is present. When nothing is found the
 * user gets an information message, and the active document's selection is cleared before the list
 * is returned.
 */
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CncWood.Service.ProgressMessages;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;

public class AllFrameDataProvider : ICncFrameDataProvider<
        LanmeNo.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames>
{
    public List<LanmeNo.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames>
        Provide(
            DocumentContainer docH)
    {
        // Stays null when the mode matches none of the cases below, so the loop is skipped and the
        // empty-result message follows.
        List<Element> elemsOfBAndH = null;

        List<WallAndFrames> data = new();

        ProgressUtilities.Show(Core.CommandName, true);
        ProgressUtilities.SetStatus(ProgressMessagesService.GetMessage("AllFramesExtraction"));

        // RoofSelection reads the floor category and CeilingSelection the roof category; any other
        // mode, RafterSelection included, collects nothing here.
        switch (GLOBAL_STATE.FRAME_HOST_TYPE)
        {
            case FrameHostType.WallSelection:

                elemsOfBAndH = CollectorUtils.
                    GetElementsOfCategory(
                        docH.Doc,
                        BuiltInCategory.OST_Walls);

                break;

            case FrameHostType.RoofSelection:
                elemsOfBAndH = CollectorUtils.
                    GetElementsOfCategory(
                        docH.Doc,
                        BuiltInCategory.OST_Floors);

                break;

            case FrameHostType.CeilingSelection:
                elemsOfBAndH = CollectorUtils.
                    GetElementsOfCategory(
                        docH.Doc,
                        BuiltInCategory.OST_Roofs);

                break;
        }
        ProgressUtilities.SetStatus("");
        if (!CollectionUtils.IsNullOrEmptyIList(elemsOfBAndH))
        {
            int i = 0;
            foreach (Element elem in elemsOfBAndH)
            {
                // The message format gets a one-based counter, the total and the element id; for
                // the third of ten elements it receives 3, 10 and that element's id.
                ProgressUtilities
                        .SetStatus(
                            string.Format(
                                ProgressMessagesService.GetMessage("MainFrameExtraction"),
                                ++i,
                                elemsOfBAndH.Count,
                                elem.Id.IntOrLong()));

                // An exception while building one element's frame data only skips that element, so
                // the remaining hosts are still processed.
                try
                {
                    // Trusses and beam systems are exported whole, with no main frame lookup, and
                    // continue keeps them out of the host object branch.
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

                        // The wood log frame is only a fallback, tried when no main frame was
                        // found and the host carries frame info; if both give null the element
                        // adds nothing.
                        if (
                            mainFrame == null && TotalFrameUtils.HasFrameInfo(frameHost))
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
            // The rafter message is chosen only in RafterSelection mode; in every case the empty
            // list is still returned rather than null.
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

        SelectionUtils.ClearSelection(docH.ActiveUiDocument);

        return data;
    }
}
