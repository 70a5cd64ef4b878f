/*
 * Resolves a wall frame from a stud through WallStudSelectionManager, exports its frame modules
 * and collects the ids of every element they contain. If any ids result, they become the current
 * selection and the method returns Succeeded. Otherwise a warning is shown and it returns
 * Cancelled.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    /// <summary>
    /// Selects framing modules.
    /// </summary>
    public class FrameModuleSelectorService
    {
        private readonly UIDocument _uiDoc;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameModuleSelectorService"/> class.
        /// </summary>
        public FrameModuleSelectorService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Selects framing modules in the active model.
        /// </summary>
        public Result PromtToSelectFrameModules()
        {
            // A null result skips all further work and shows no message.
            WallAndFrames? wallStud = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, true, false);

            if (wallStud != null)
            {
                // Only the first frame in the result is exported; any further frames are not used.
                FrameModulesExporter exporter = new FrameModulesExporter(wallStud.Frames.FirstOrDefault(), _uiDoc.Document);

                // Flattens the elements of every module and drops null entries. Distinct means an
                // element shared by two modules is selected once.
                List<ElementId> modulesIds = exporter.Export()
                                        .SelectMany(module => module.GetAllElements())
                                        .Where(element => element != null)
                                        .Select(element => element.Id)
                                        .Distinct()
                                        .ToList();

                if (modulesIds.Any())
                {
                    SelectionUtils.SelectElements(_uiDoc, modulesIds, true);
                    return Result.Succeeded;
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageNoFrameModulesFound"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                }
            }

            // Reached both when no frame was found and after the warning.
            return Result.Cancelled;
        }
    }
}
