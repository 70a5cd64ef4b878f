/*
 * Collects several framed hosts for one export. It takes them from the current selection first,
 * otherwise prompts for them one at a time until the user stops, and then clears the selection.
 */
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.CncWood.Service.ProgressMessages;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider
{
    public class WallAndFrameMultiPanelSelect : ICncFrameDataProvider<WallAndFrames>
    {
        public Dictionary<string, string> ProgressMessages { get; set; }
        public List<WallAndFrames> Provide(DocumentContainer docH)
        {
            // Uses the same arguments as WallAndFrameSelectedOrPromptToSelect except the fifth
            // flag, which is true here.
            List<WallAndFrames> selectedFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(docH.Doc, docH.ActiveUiDocument
               , "", false, false, false, false
               , true, true, null);

            if (CollectionUtils.IsNullOrEmptyIList(selectedFrames))
            {

                // Ids of every element in the frames already picked, passed to each later prompt
                // along with the message.
                List<ElementId> alreadySelectedFrames = new List<ElementId>();

                selectedFrames = new List<WallAndFrames>();
                string message = ProgressMessagesService.GetMessage("SelectMultiFrame");
                // Each non-null pick is kept and the loop prompts again; a null result or any
                // exception ends the loop and keeps the frames already picked.
                while (true)
                {
                    try
                    {
                        var wallAndFrames = FramedHostObjectSelectionManager
                             .PromptToSelectFramedHost(docH.ActiveUiDocument, message, alreadySelectedFrames);
                        if (wallAndFrames != null)
                        {
                            alreadySelectedFrames.AddRange(FrameAnalyzerFactoryUtils.CollectWallAndFrameElementsIds(wallAndFrames));
                            selectedFrames.Add(wallAndFrames);
                            continue;
                        }

                    }
                    catch { }
                    break;
                }
            }
            SelectionUtils.ClearSelection(docH.ActiveUiDocument);

            return selectedFrames;

        }

    }
}
