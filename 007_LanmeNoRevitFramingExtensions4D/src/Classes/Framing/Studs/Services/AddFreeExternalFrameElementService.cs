/*
 * Lets the user attach free external elements to a wall frame, or detach them, and saves the frame
 * afterwards. Adding takes elements from the current selection if any pass the combined filter.
 * Otherwise it prompts one element at a time. It then asks for a stud to find the frame, registers
 * each element in the frame's repository, and persists the frame once. Removal loops over picked
 * elements, finds each one's frame and host, removes it, and persists after every removal. The
 * only shared state is the stored UIDocument.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

public class AddFreeExternalFrameElementService
{
    private readonly UIDocument _uiDoc;

    public AddFreeExternalFrameElementService(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
    }

    public Result PromtToAddExternalFreeFrameElement()
    {
        var selectedList = new List<Element>();

        // An element qualifies if any one of the three filters accepts it. The third filter covers
        // the structural and architectural column categories.
        var selectionFilter = new LogicalOrSelectionFilter(
            new Selection.NonFrameLineBasedBeamSelectionFilter(),
            new Selection.Filters.CopiedFrameElementFilter(),
            new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new[]
            {
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_Columns
            })
        );

        var preSelectedElements =
            (List<Element>)SelectionUtils.GetElementsFromSelection(_uiDoc, selectionFilter);
        // A non-empty pre-selection is used as is, and the prompt loop is skipped.
        if (preSelectedElements.Any())
            selectedList = preSelectedElements;
        else
            while (true)
            {
                var singleSelected = SelectionUtils.PromptUserToSelectInModel(_uiDoc,
                    ObjectType.Element,
                    selectionFilter, Ac.Mui.Localization.GetString("globalMessageSelectExternalSplitingElements"));
                // A null pick ends the loop. Picks repeated with the same Id are ignored, so each
                // element is registered once.
                if (singleSelected == null) break;
                if (selectedList.All(x => x.Id != singleSelected.Id)) selectedList.Add(singleSelected);
            }

        if (selectedList.Any())
        {
            // The frame is chosen only after elements are gathered. If no frame is found, the
            // method returns Cancelled and nothing is saved.
            var selected = Selection.WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc);
            if (selected != null)
            {
                // Only the first frame of the selection receives the elements.
                var frame = selected.Frames[0];
                var frameHost = selected.FrameHost;
                foreach (var item in selectedList) AddExternalFreeElement(frame, frameHost, item);

                // Persisted once, after every element has been added.
                frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);

                return Result.Succeeded;
            }
        }

        return Result.Cancelled;
    }

    public Result PromtToRemoveExternalFreeFrameElement(Element customSingleSelected = null,
        Selection.Filters.AddedExternalFreeFrameelementSelectionFilter externalAdditionalFilter = null)
    {
        externalAdditionalFilter = externalAdditionalFilter ?? new Selection.Filters.AddedExternalFreeFrameelementSelectionFilter();

        var isModified = false;
        while (true)
            try
            {
                // With customSingleSelected set, no prompt is shown and the same element comes
                // back on every pass. The loop then ends only through one of the breaks below or
                // an exception.
                var singleSelected = customSingleSelected ?? SelectionUtils.PromptUserToSelectInModel(_uiDoc,
                    ObjectType.Element,
                    externalAdditionalFilter, Ac.Mui.Localization.GetString("globalMessageSelectExternalElement"));

                if (singleSelected == null)
                    break;

                var frame = externalAdditionalFilter.GetFrame(singleSelected);
                if (frame == null)
                    break;
                var frameHost = Selection.ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(singleSelected);
                if (frameHost == null) break;
                frame?.ExternalAdditionalFrameElements.AddedExternalFrameElements
                    .Remove(singleSelected);

                // Each removal is persisted at once, so earlier removals stay saved if a later
                // pass stops the loop.
                frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);

                isModified = true;
            }
            catch
            {
                // Any exception ends the loop without rethrowing. The result then depends only on
                // whether an earlier pass removed something.
                break;
            }

        if (isModified) return Result.Succeeded;
        return Result.Cancelled;
    }

    private static void AddExternalFreeElement(TotalFrame frame, FramingHost frameHost, Element copiedFrameElement)
    {
        // Nothing happens when the frame or its external collection is null. The repository is
        // created on first use.
        if (frame?.ExternalAdditionalFrameElements != null)
        {
            if (frame.ExternalAdditionalFrameElements.AddedExternalFrameElements == null)
                frame.ExternalAdditionalFrameElements.AddedExternalFrameElements =
                    new CopiedFrameElementsRepository();

            frame.ExternalAdditionalFrameElements.AddedExternalFrameElements?.Add(copiedFrameElement,
                StudType.AddedExternalFreeFrameElement);

            // Stores the host's UniqueId on the added element itself, linking it back to its host.
            StudInfo.PersistOn(copiedFrameElement, frameHost.UniqueId);
        }
    }
}
