/*
 * Reads model lines from the current selection, then has the user pick a wall frame, and hands
 * both to the framing manager. Lines are gathered from the model only when none were selected.
 * Every path returns a Revit Result.
 */
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    public class FrameByLinesService
    {
        public Result FrameByLines(UIDocument uiDoc)
        {
            // Lines are captured before the selection is cleared on the next line, since clearing
            // would lose them.
            var modelLines = SelectionUtils.GetElementsFromSelection(uiDoc, new ModelLineFilter()).Cast<Autodesk.Revit.DB.ModelLine>().ToList();
           
            SelectionUtils.ClearSelection(uiDoc);
            var selectedWallFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, true, false);
            var totalFrame = selectedWallFrame?.Frames?.FirstOrDefault();
            if (totalFrame == null)
            {
                return Result.Cancelled;
            }
            // Only the first entry of Frames is used; any further frames are ignored.
            WallFramingManager frameProxy = WallFramingManager.GetFrameManager(selectedWallFrame.FrameHost, totalFrame);

            if (!modelLines.Any())
            {
                // This fallback runs only after a frame was found, so a missing frame never
                // triggers it.
                modelLines = new ModelLinesFromModelProvider(uiDoc).Provide().ToList();
            }
            if (modelLines.Any())
            {
                new ElementsFromLinesManager(frameProxy).AddStudsAndNoggings(modelLines);
                return Result.Succeeded;
            }
            // Reached when neither the selection nor the model fallback yielded any lines.
            return Result.Cancelled;
        }
    }
}
