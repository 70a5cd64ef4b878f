/*
 * Runs one sort mark session for a category. It gathers the category's instances and picks a
 * numbering type from the category id. It then builds a configuration checked against the
 * parameters those elements carry and shows the sort mark dialog, backed by configuration files
 * copied to a working folder. The dialog result picks the path: OK numbers the elements, Yes only
 * filters and selects them for a multi-configuration run, and anything else cancels. The ref
 * arguments carry the chosen parameter name and element list back to the caller.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class SortMarkFunctions
    {
        public static Global.FormExitCodes Sort(UIApplication uiApp,
            Autodesk.Revit.DB.Category category, ref string? parameterName, ref List<Element>? sortElements, out List<Element>? sortedElements,
            string defaultConfigurationPath, string activeConfigurationPath,
            bool setFormLocationByMouse = false, bool setSortByLines = true, bool fromConfigParam = false, string internalParameterName = "")
        {
            // A configuration-driven run clears the parameter name and ignores
            // internalParameterName. Otherwise a non-blank internal name replaces whatever the
            // caller passed.
            if (fromConfigParam)
            {
                parameterName = string.Empty;
            }
            else if (!string.IsNullOrWhiteSpace(internalParameterName))
            {
                parameterName = internalParameterName;
            }

            var docCont = new DocumentContainer(uiApp);
            // Set before any early return, so every early return hands back an empty list rather
            // than null.
            sortedElements = new List<Element>();

            List<Element>? elements = SortMarkCommon.GetElementsByCategory(docCont.Doc, category);

            // Elements without phases are dropped for category -2000011, and the emptiness check
            // below runs on the filtered list.
            if (!CollectionUtils.IsNullOrEmptyIList(elements) && category.Id.IntOrLong() == -2000011)
            {
                elements.RemoveAll(x => !x.HasPhases());
            }

            if (elements.Count == 0)
            {
                Microsoft.VisualBasic.Interaction.MsgBox("Elements not found.");
                return Global.FormExitCodes.Cancel;
            }

            var customBuiltInCategory = category.GetBuiltInCategory();

            SMConfig config = new SMConfig(category, parameterName);

            // Category ids -2001320 and -2001330 get structural subnumbering, -2000011 gets wall
            // subnumbering, and every other category uses standard numbering.
            if (category.Id.IntOrLong() == -2001320 | category.Id.IntOrLong() == -2001330 )
            {
                config.NumberingType = SMNumberingType.StructuralSubnumberingAndMarking;
            }
            else if (category.Id.IntOrLong() == -2000011)
            {
                config.NumberingType = SMNumberingType.WallSubnumberingAndMarking;
            }
            else
            {
                config.NumberingType = SMNumberingType.Standard;
            }

            // Parameters are collected from every element of the category, not just sortElements.
            // Sort-by-lines is set before FixAndRemoveNonAvailableParams prunes the configuration
            // against that collection.
            SMParameters allParameters = SMParameterAnalizer.CollectParameters(config, elements);
            config.SetSortByLines(setSortByLines);
            config.FixAndRemoveNonAvailableParams(allParameters);

            if (!config.PredefinedParameters.ParameterSortMark.Exists)
            {
                Microsoft.VisualBasic.Interaction.MsgBox("SortMark parameter '" + config.PredefinedParameters.ParameterSortMark.InternalDisplayName + "' does not exists!");
                return Global.FormExitCodes.Cancel;
            }

            // A null list means the whole category. Because sortElements is ref, the caller
            // receives this list, and the form's isAll flag compares the two counts.
            if (sortElements == null)
            {
                sortElements = elements;
            }

            config.SetData(docCont);

            using FormSortMark form = new FormSortMark(docCont, allParameters, ref config, isAll: sortElements.Count == elements.Count, elementsCount: sortElements.Count, category: category);
            form.SetFormLocationByMouse = setFormLocationByMouse;
            form.NumberingType = config.NumberingType;
            form.PredefinedParameters = config.PredefinedParameters;
            form.setSortByLines = setSortByLines;
            SMConfigFilesPreloader configSourceRepository = new SMConfigFilesPreloader(defaultConfigurationPath, AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder());
            // When the active folder exists, it becomes the destination. Old files there are
            // removed only if it matches the default destination, ignoring case, so a separate
            // folder keeps its existing files because the flag becomes false.
            bool configurationsSourceRepositoryRemoveOldFile = true;
            if (InputOutputUtilities.DirectoryExists(activeConfigurationPath))
            {
                configurationsSourceRepositoryRemoveOldFile = activeConfigurationPath?.ToLower() == configSourceRepository.DestinationDirectory?.ToLower();
                configSourceRepository.DestinationDirectory = activeConfigurationPath;
            }
            configSourceRepository.LoadNeededFilesToDestination(customBuiltInCategory, configurationsSourceRepositoryRemoveOldFile);
            SMConfigRepository repository = new SMConfigRepository(configSourceRepository.DestinationDirectory, category, parameterName, fromConfigParam);
            // The presenter links the form to the repository read from the destination folder and
            // is created before the dialog opens.
            SMMultiConfigPresenter multiConfigPresenter =  new SMMultiConfigPresenter(form, repository);
            form.ShowDialog();

            // Yes starts a multi-configuration run. sortElements is filtered in place by the
            // chosen configuration's element filter, the remaining elements are selected in the
            // active document, and no numbering happens here, so sortedElements stays empty.
            if (form.DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                config = form.SelectedConfiguration.Item;
                parameterName = config?.ConfigurationParameter?.InternalDisplayName;

                ProgressUtilities.Show(Localization.GetString("messgeUpdatingProject"));

                var multiFilterForSelect = FilterSortMarkElements.ConstructCompositionFilter(config.ElementsFilter, config.ExcludeVoidElements);
                sortElements.RemoveAll(x => !multiFilterForSelect.Belongs(x));
                SelectionUtils.SelectElements(uiApp.ActiveUIDocument, sortElements, true);
                ProgressBar.Progress.Hide();
                return Global.FormExitCodes.MultiConfigStarted;
            }
            else if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return Global.FormExitCodes.Cancel;
            }

            // The form's selection replaces the configuration prepared earlier, so it gets
            // document data again before numbering fills sortedElements.
            config = form.SelectedConfiguration.Item;
            parameterName = config?.ConfigurationParameter?.InternalDisplayName;
            form.Close();


            config.SetData(docCont);
            ProgressUtilities.Show(Localization.GetString("messgeUpdatingProject"));
            SMNumbering.SortMarkElements(docCont, sortElements, config, out sortedElements);
            ProgressBar.Progress.Hide();
            return Global.FormExitCodes.SortStarted;
        }
    }
}
