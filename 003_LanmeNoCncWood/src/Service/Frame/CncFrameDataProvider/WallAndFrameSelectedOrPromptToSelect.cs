/*
 * Supplies framed hosts from the current selection or a prompt, ordered by
 * SortUtilities.SortByLevelAndId, and clears the selection afterwards.
 */
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Ac;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider
{
    public class WallAndFrameSelectedOrPromptToSelect : ICncFrameDataProvider<WallAndFrames>
    {
        public List<WallAndFrames> Provide(DocumentContainer docH)
        {
            // Differs from WallAndFrameMultiPanelSelect only in the fifth flag passed, false here,
            // and it does no repeated prompting of its own.
            List<WallAndFrames> selectedFrames = SortUtilities.SortByLevelAndId(FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(docH.Doc, docH.ActiveUiDocument, "", false, false, false, false
                , false, true, null));
            SelectionUtils.ClearSelection(docH.ActiveUiDocument);

            return selectedFrames;

        }

    }
}
