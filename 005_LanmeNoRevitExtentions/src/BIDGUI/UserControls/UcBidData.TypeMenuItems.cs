/*
 * Context-menu actions for the BID data grid that change, rename or annotate element types and
 * instances in the current Revit project document. Each public _Click handler only hands its
 * matching _ClickTask to TaskExecutor.ExecuteTaskModalOrModless under ModelessDomainName. Each
 * task follows the same order: it clears ExecuteUpdater, reads the target elements from the grid
 * selection, and opens a transaction with StartTransaction once the user has confirmed. When
 * something actually changed, it calls EndTransaction with explicit arguments and then refreshes
 * the grid. The argument-less EndTransaction in finally runs on every exit path, and
 * ExecuteUpdater is set back to true at the end.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using LanmeNo.Revit.Extentions.BIDGUI.Forms;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.BIDGUI.Forms.NamingConfiguration;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using System.Data;
using System.ComponentModel;
using LanmeNo.Revit.Extentions.BID;
using System.Linq;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using OrientationForm = LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using LanmeNo.Revit.Extentions.Common.Controls.SwingDirection;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls
{
	public partial class UcBidData : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Writes a flipped or not-flipped caption into a text parameter of the chosen elements.
        /// CopyHostElementMarkGetDataFromDataGridREFACTORED fills the category, the parameter name
        /// and the elements from the grid, restricted to String storage. When the choice was made
        /// by category, a text instance parameter of that category is requested instead.
        /// SwingDirection.Write does the writing. On success, only the written elements and that
        /// one column are refreshed.
        /// </summary>
        public  void menuItemWriteHandFlipOrientation_ClickTask(object sender, System.EventArgs e)
        {
            // Cleared for the whole task and restored at the end of the method, so it stays false
            // while the transaction is open.
            ExecuteUpdater = false;
            string parameterName = null;
            List<Element> selectedElements = null;
            DataGridView dataGridView = this.dataGridView;
            bool byCategory = false;
            Category givenCategory = null;
            // The out and ref arguments are all filled by this call. A transaction is opened only
            // when it returns true.
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                out byCategory, ref givenCategory, ref parameterName, ref selectedElements,
                ref dataGridView, DocumentHolder.CurrentProjectDocument, StorageType.String))
            {
                try
                {
                    // The transaction is named after the localized menu caption rather than the
                    // sender text.
                    StartTransaction(Ac.Mui.Localization.GetString("menuItemWriteHandFlipOrientation"));
                    if (byCategory)
                    {
                        // By-category mode replaces any parameter name from the grid with one
                        // returned for the category's text instance parameters. If that comes back
                        // blank, nothing is written.
                        parameterName = InstaceTextParametersGetter.GetParameter(DocumentHolder.CurrentProjectDocument,
                            givenCategory, "", SpecTypeId.String.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(parameterName))
                    {
                        // A single selected row is taken to mean the whole category. For example,
                        // one selected row of a category with 40 elements in BidDataHolder makes
                        // the write apply to all 40.
                        if (selectedElements != null && selectedElements.Count == 1)
                        {
                            selectedElements = this.BidDataHolder.GetAllElementsAsElementsForCategory(givenCategory.Id.IntOrLong());
                        }

                        if (selectedElements != null && selectedElements.Count > 0)
                        {
                            // The two localized captions are the values written for the
                            // not-flipped and the flipped state. The sender text is passed along
                            // with the other flags. The list is passed by ref, so Write can
                            // replace it before the refresh below uses it.
                            if (SwingDirection.Write(DocumentHolder.CurrentProjectDocument, givenCategory, parameterName,
                                    ref selectedElements, Ac.Mui.Localization.GetString("globalCaptionNotFlippedMirrored"),
                                    Ac.Mui.Localization.GetString("globalCaptionFlippedMirrored"),
                                    true, sender.ToString(), true, false))
                            {
                                EndTransaction(false, false);
                                // The returned flag tells RefreshDataLIGHT whether the parameter
                                // column was already present before this call added it to the
                                // selected and all-parameter lists.
                                bool parameterExisted =
                                    AddToSelectedAndAllParametersIfNotExist(parameterName, selectedElements);
                                this.RefreshDataLIGHT(selectedElements, new List<string>() { parameterName },
                                    parameterExisted);
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    // Runs after the explicit EndTransaction(false, false) on success, and as the
                    // only end call when nothing was written or an exception was swallowed.
                    EndTransaction();
                }
            }
            ExecuteUpdater = true;
        }

        /// <summary>
        /// Dispatches the replace-type task through the modal or modeless executor.
        /// </summary>
        public void menuItemReplaceType_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemReplaceType_ClickTask(sender, e); }, ModelessDomainName);
        }
        /// <summary>
        /// Swaps the family type of the selected instances while keeping the values of the
        /// parameters shown in the selected grid columns. The category browser is opened for the
        /// first element's category. For each element that accepts the chosen type and does not
        /// already use it, those parameter values are saved, the type is changed, and the values
        /// are written back by name.
        /// </summary>
        public void menuItemReplaceType_ClickTask(object sender, System.EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                List<Element> selectedElements = BidDataUtils.GetSelectedElements(dataGridView);
                if (selectedElements != null && selectedElements.Count > 0)
                {
                    // These column names decide which values survive the swap. For example, with
                    // Mark and Comments selected, both values are read before ChangeTypeId and
                    // restored afterwards.
                    List<string> columnNames = DgvUtils.GetSelectedColumnsNames(this.dataGridView);
                    // The browser is shown only when this check accepts the whole selection.
                    if (ElementInfoUtils.CheckIfChangeTypeIsAvailable(selectedElements))
                    {
                        using CategoryBrowserForm formCategoryBrowser = new CategoryBrowserForm(null);
                        formCategoryBrowser.ShowKeepOldDimensionsCheckBox(false);
                        formCategoryBrowser.buttonEditFamilySetVisible(false);
                        formCategoryBrowser.buttonCloseVisible(true);
                        formCategoryBrowser.buttonOkVisible(true);
                        // The first element's category seeds the browser, so a mixed-category
                        // selection is browsed by that one category.
                        formCategoryBrowser.InitializeForTypeChange(this.DocumentHolder.UiApp, selectedElements[0].Category.Id,
                            selectedElements);
                        formCategoryBrowser.Text = Ac.Mui.Localization.GetString("menuItemReplaceElement");
                        if (formCategoryBrowser.ShowDialog() == DialogResult.OK)
                        {
                            // The transaction starts only after the dialog returns OK. A cancelled
                            // dialog leaves no transaction to end beyond the call in finally.
                            StartTransaction(sender.ToString());
                            if (formCategoryBrowser.SelectedElementId != null)
                            {
                                // A progress window that is already open is reused rather than
                                // shown twice.
                                if (!Progress.IsShown)
                                {
                                    ProgressUtilities.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true);
                                }

                                // Reassigned for each changed element. It holds only the values of
                                // the element being processed.
                                List<ParameterInformation> savedParameters = null;
                                bool changeTypeTookPlace = false;
                                foreach (Element selectedElement in selectedElements)
                                {
                                    // Elements that cannot take the chosen type are skipped
                                    // silently and do not set the change flag.
                                    if(selectedElement.IsValidType(formCategoryBrowser.SelectedElementId) == false)
                                    {
                                        continue;
                                    }
                                    // Instances already using the chosen symbol are left
                                    // untouched. This keeps their parameters from being saved and
                                    // rewritten for nothing.
                                    if ((selectedElement as FamilyInstance).Symbol.Id != formCategoryBrowser.SelectedElementId)
                                    {
                                        savedParameters = ParameterInformation.SaveParameters(
                                            (selectedElement as FamilyInstance), columnNames);
                                        selectedElement.ChangeTypeId(formCategoryBrowser.SelectedElementId);
                                        ParameterInformation.RestoreParameterByName(
                                            (selectedElement as FamilyInstance), savedParameters);
                                        changeTypeTookPlace = true;
                                    }
                                }

                                // Without any actual change, the explicit end call and the refresh
                                // are skipped, and only the finally block ends the transaction.
                                if (changeTypeTookPlace)
                                {
                                    EndTransaction(false, false);
                                    this.RefreshDataLightByUpdatingInfoAndSavedParameters(selectedElements);
                                    ProgressUtilities.Hide();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception from the dialogs or the type change is shown to the user as an
                // error message before finally runs.
                MessageBoxUtilities.ShowMessage1(exc.Message, MessageBoxIcon.Error);
            }
            finally
            {
                EndTransaction();
            }
            // Hides progress on every path, including exceptions and runs where nothing changed,
            // where the Hide inside the success branch was not reached.
            ProgressUtilities.Hide();
            ExecuteUpdater = true;
        }
        /// <summary>
        /// Dispatches the mapped replace task through the modal or modeless executor.
        /// </summary>
        public void menuItemReplaceElementWithMapping_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemReplaceElementWithMapping_ClickTask(sender, e); }, ModelessDomainName);
        }
        /// <summary>
        /// Replaces the type of the selected instances and lets the user map parameters of the old
        /// elements onto those of the new symbol. Invalid elements are first reported, and the user
        /// can optionally log them. The browser picks the target symbol.
        /// SelectParametersAndMappingForm is built from the parameters extracted from the elements
        /// and from the chosen symbol. Each changed element gets the chosen parameter values saved
        /// before ChangeTypeId and restored after it.
        /// </summary>
        public void menuItemReplaceElementWithMapping_ClickTask(object sender, System.EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                List<Element> selectedElements = BidDataUtils.GetSelectedElements(dataGridView);
                if (selectedElements != null && selectedElements.Count > 0)
                {


                    List<Element> invalidElementsForChange = new List<Element>();
                    // Returns the elements that may change type and collects the rest into
                    // invalidElementsForChange.
                    List<Element> selectedElementsTypeChangeAvailable = ElementInfoUtils.CheckIfChangeTypeIsAvailable(selectedElements, ref invalidElementsForChange);
                    if (CollectionUtils.IsNullOrEmptyIList(invalidElementsForChange) == false)
                    {
                        // Only an information message is shown when every selected element is
                        // invalid. With a partial match, answering Yes only adds a log report, and
                        // processing continues either way.
                        if (invalidElementsForChange.Count == selectedElements.Count)
                        {
                            MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageSelectedElementsAreNotValidForTypeChange"),
                                MessageBoxIcon.Information);
                        }
                        else
                        {
                            DialogResult logAndContinueDialogResult = MessageBoxUtilities.ShowMessageYesNo(
                                Ac.Mui.Localization.GetString("messageInvalidElementsForElementChangeFound"),
                                MessageBoxIcon.Information);
                            if (logAndContinueDialogResult == DialogResult.Yes)
                            {
                                FormLoggerReportForInvalidTypeChangeElements(invalidElementsForChange);
                            }
                        }
                    }


                    // Nothing more happens unless at least one element can change type.
                    if (CollectionUtils.IsNullOrEmptyIList(selectedElementsTypeChangeAvailable) == false)
                    {
                        using CategoryBrowserForm formCategoryBrowser = new CategoryBrowserForm(null);
                        formCategoryBrowser.ShowKeepOldDimensionsCheckBox(false);
                        formCategoryBrowser.buttonEditFamilySetVisible(false);
                        formCategoryBrowser.buttonCloseVisible(true);
                        formCategoryBrowser.buttonOkVisible(true);
                        // The browser and the loop below work on the full selection, and
                        // IsValidType filters each element inside the loop.
                        formCategoryBrowser.InitializeForTypeChange(this.DocumentHolder.UiApp, selectedElements[0].Category.Id,
                            selectedElements);
                        formCategoryBrowser.Text = Ac.Mui.Localization.GetString("menuItemReplaceElement");
                        if (formCategoryBrowser.ShowDialog() == DialogResult.OK
                            && formCategoryBrowser.SelectedElementId != null)
                        {
                            // These are the source side of the mapping, taken from the current
                            // elements before any type changes.
                            List<ParameterInfo> savedParameters = ParameterInfo.ExtractParametersFromElements(selectedElements, true, false);
                            // The selected id is resolved in the current project document. A
                            // non-symbol result ends the task without a transaction.
                            FamilySymbol symbol = CollectorUtils.GetElement(DocumentHolder.CurrentProjectDocument, 
                                formCategoryBrowser.SelectedElementId) as FamilySymbol;
                            if (symbol != null) 
                            {
                                // The target side of the mapping. When the symbol yields no
                                // parameters, no mapping dialog is shown and nothing changes.
                                List<ParameterInfo> selectedElementSymbolParameters = ParameterInfo.ExtractParametersFromSymbol(DocumentHolder.CurrentProjectDocument, symbol, true, true);
                                if (CollectionUtils.IsNullOrEmptyIList(selectedElementSymbolParameters) == false)
                                {
                                    using (SelectParametersAndMappingForm formParameters = new SelectParametersAndMappingForm(savedParameters, selectedElementSymbolParameters))
                                    {
                                        formParameters.Text = Ac.Mui.Localization.GetString("buttonSelectParameters");
                                        // Hooks the available-parameters grid's KeyPress to a
                                        // DgvUtils handler keyed on the Description field.
                                        DgvUtils dgvUtils = new DgvUtils();
                                        dgvUtils.KeyFieldName = "Description";
                                        formParameters.dgAvailable.KeyPress += new KeyPressEventHandler(dgvUtils.DataGridView_SetCurrentCell);
                                        formParameters.ShowDialog();
                                        if (formParameters.DialogResult == DialogResult.OK)
                                        {
                                            List<ParameterInfo> selectedParameters = formParameters.SelectedParameters;
                                            StartTransaction(sender.ToString());
                                            if (!Progress.IsShown)
                                            {
                                                ProgressUtilities.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true);
                                            }

                                            bool changeTypeTookPlace = false;
                                            foreach (Element selectedElement in selectedElements)
                                            {
                                                if (selectedElement.IsValidType(formCategoryBrowser.SelectedElementId) == false)
                                                {
                                                    continue;
                                                }
                                                if ((selectedElement as FamilyInstance).Symbol.Id != formCategoryBrowser.SelectedElementId)
                                                {
                                                    // Values are read per element from the user's chosen
                                                    // mapping before the type change, which may discard
                                                    // or redefine them.
                                                    List<ParameterInfo> possibleApplicableParams = ParameterInfo.SaveParameters(
                                                        selectedElement, selectedParameters);
                                                    selectedElement.ChangeTypeId(formCategoryBrowser.SelectedElementId);
                                                    // The restore is skipped when none of the chosen
                                                    // parameters applied to this element.
                                                    if (CollectionUtils.IsNullOrEmptyIList(possibleApplicableParams) == false)
                                                    {
                                                        ParameterInfo.RestoreParameters(
                                                            selectedElement, possibleApplicableParams);
                                                    }
                                                    changeTypeTookPlace = true;
                                                }
                                            }

                                            // As in the plain replace, the explicit end call, the
                                            // light refresh and hiding progress happen only if
                                            // some element really changed type.
                                            if (changeTypeTookPlace)
                                            {
                                                EndTransaction(false, false);
                                                this.RefreshDataLightByUpdatingInfoAndSavedParameters(selectedElements);
                                                ProgressUtilities.Hide();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBoxUtilities.ShowMessage1(exc.Message, MessageBoxIcon.Error);
            }
            finally
            {
                EndTransaction();
            }
            // Closes progress on every exit path, not just after a successful change.
            ProgressUtilities.Hide();
            ExecuteUpdater = true;
        }
        /// <summary>
        /// Builds a log of elements that cannot change type and shows it in the LoggerByDataTable
        /// window. Null elements and elements with an invalid id are left out. Each entry pairs a
        /// localized message, formatted with the element name and id, with the element itself.
        /// </summary>
        public void FormLoggerReportForInvalidTypeChangeElements( List<Element> invalidElementsForChange)
        {
            try
            {
                if (CollectionUtils.IsNullOrEmptyIList(invalidElementsForChange) == false)
                {
                    List<ElementAndMessage> elementMeesages = new List<ElementAndMessage>();
                    foreach (Element invalidElementForChange in invalidElementsForChange)
                    {
                        // The per-element catch lets one element whose name or id cannot be read
                        // be skipped without losing the rest of the report.
                        try
                        {
                            if (invalidElementForChange != null && invalidElementForChange.Id != Autodesk.Revit.DB.ElementId.InvalidElementId)
                            {
                                elementMeesages.Add(new ElementAndMessage(
                                    string.Format(Ac.Mui.Localization.GetString("messageElementIsInvalidForTypeChange"), 
                                        invalidElementForChange.Name, invalidElementForChange.Id), invalidElementForChange));
                            }
                        }
                        catch { }
                    }

                    // The logger window opens only when at least one message was produced, so a
                    // list of only null or invalid-id elements shows nothing.
                    if(CollectionUtils.IsNullOrEmptyIList(elementMeesages) == false)
                    {
                        LoggerByDataTable.WriteLines(elementMeesages);
                        LoggerByDataTable.Show(Ac.Mui.Localization.GetString("labelInvalidChangeTypeElementsReport"), true);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Dispatches the rename-by-configuration task through the modal or modeless executor.
        /// </summary>
        public void menuItemRenameTypeNameByConfiguration_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemRenameTypeNameByConfiguration_ClickTask(sender, e); }, ModelessDomainName);
        }
        /// <summary>
        /// Renames the types of the selected elements from parameter values. The parameters common
        /// to the selection become rename entries with empty prefix and postfix.
        /// FormNamingConfiguration, loaded from the file chosen by
        /// GetTypeNamingConfigFileNameByCategories, lets the user choose and decorate them. For
        /// each non-linked element whose type is not yet handled, the new name joins prefix, value
        /// string and postfix of each chosen parameter in order. Repeated names within one category
        /// and family get a counter appended.
        /// </summary>
        public void menuItemRenameTypeNameByConfiguration_ClickTask(object sender, System.EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                List<Element> selectedElements = BidDataUtils.GetSelectedElements(dataGridView);
                if (CollectionUtils.IsNullOrEmptyIList(selectedElements) == false)
                {
                    List<ParameterInfo> parameters = ParameterInfo.ExtractCommonParametersFromElements(selectedElements, true, false);
                    if (CollectionUtils.IsNullOrEmptyIList(parameters) == false)
                    {
                        List<ParameterInfoRename> parametersConfiguration = new List<ParameterInfoRename>();
                        foreach (ParameterInfo parameterInfo in parameters)
                            parametersConfiguration.Add(new ParameterInfoRename("", "", parameterInfo));

                        if (CollectionUtils.IsNullOrEmptyIList(parametersConfiguration) == false)
                        {
                            FormNamingConfiguration formNamingConfiguration =
                                new FormNamingConfiguration(AppDomainUtils.ApplicationData.GetFileName(
                                    GetTypeNamingConfigFileNameByCategories(),
                                    AppDomainUtils.ApplicationData.FileExistsAction.UseDefaultWithoutCheck));
                            formNamingConfiguration.AllParameters = parametersConfiguration;
                            formNamingConfiguration.InitializeData();
                            if (formNamingConfiguration.ShowDialog() == DialogResult.OK &&
                                formNamingConfiguration.SelectedParametersForNumbering != null &&
                                formNamingConfiguration.SelectedParametersForNumbering.Count > 0)
                            {
                                List<ParameterInfoRename> selectedParams = formNamingConfiguration.SelectedParametersForNumbering;
                                // Records types already renamed, so a type shared by several
                                // selected instances is renamed only once, from the first of them.
                                List<ElementId> typeIds = new List<ElementId>();
                                // Maps the key of category id, family name and new name to how
                                // many times that name was used. This is what drives the numeric
                                // suffix.
                                Dictionary<string, int> h_NamesAndCounts = new Dictionary<string, int>();
                                StartTransaction(sender.ToString());
                                ProgressUtilities.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true);
                                // The counter is sized to the element count and advanced once per
                                // element, including skipped ones, so it reaches its end.
                                ProgressUtilities.InitCounter(selectedElements.Count, false);

                                bool renamedAny = false;
                                foreach (var selectedElement in selectedElements)
                                {
                                    // Elements from linked documents are skipped, since their
                                    // types belong to another document.
                                    if(DocumentUtils.IsElementLinked(selectedElement, DocumentHolder.CurrentProjectDocument) == false)
                                    {
                                        Autodesk.Revit.DB.ElementId typeId = ElementInfoUtils.GetElementTypeId(selectedElement);
                                        if (typeId != Autodesk.Revit.DB.ElementId.InvalidElementId && !typeIds.Any(x => x == typeId))
                                        {
                                            string newName = string.Empty;
                                            foreach (ParameterInfoRename paramConfiguration in selectedParams)
                                            {
                                                Autodesk.Revit.DB.Parameter param =
                                                    ParameterInfo.GetParameter(selectedElement, paramConfiguration.ParameterInfo);
                                                if (param != null)
                                                {
                                                    // A parameter missing on this element contributes
                                                    // nothing, not even its prefix or postfix. For
                                                    // example, prefix W, a value of 900 and postfix mm
                                                    // give W900mm.
                                                    newName += paramConfiguration.Prefix + ParameterUtilsAc.GetParameterValueString(param, false) +
                                                               paramConfiguration.Postfix;
                                                }
                                            }

                                            // When every chosen parameter is missing or empty, the
                                            // type keeps its current name.
                                            if (string.IsNullOrWhiteSpace(newName) == false)
                                            {
                                                try
                                                {
                                                    Autodesk.Revit.DB.ElementType type = ElementInfoUtils.GetElementType(selectedElement);
                                                    if (type != null)
                                                    {
                                                        // Including the category id and family name lets
                                                        // equal names in different families each start
                                                        // without a suffix.
                                                        string familyAndCategoryName = (type.Category != null ? type.Category.Id.ToString() : "") +
                                                            ElementInfoUtils.GetFamilyName(type) + newName;
                                                        // Suffix example within one family: the first type
                                                        // computed as 900 stays 900 and sets the count to 1.
                                                        // The second becomes 900 1 and the count goes to 2.
                                                        // The third becomes 900 2.
                                                        if (h_NamesAndCounts.ContainsKey(familyAndCategoryName))
                                                        {
                                                            newName += " " + h_NamesAndCounts[familyAndCategoryName].ToString();
                                                        }
                                                        // The id is recorded before the rename. A type whose
                                                        // rename throws inside this try is still treated as
                                                        // handled and is not retried from another instance.
                                                        typeIds.Add(typeId);
                                                        type.Name = newName;
                                                        renamedAny = true;
                                                        if (h_NamesAndCounts.ContainsKey(familyAndCategoryName) == false)
                                                        {
                                                            h_NamesAndCounts.Add(familyAndCategoryName, 1);
                                                        }
                                                        else
                                                        {
                                                            h_NamesAndCounts[familyAndCategoryName]++;
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                    ProgressUtilities.IncrementProgressCounter(false);
                                }

                                if (renamedAny)
                                {
                                    // After renaming, the whole grid is reloaded rather than only
                                    // the selected rows.
                                    EndTransaction(false);
                                    RefreshAllDataByUpdatingInfoAndSavedParameters();
                                    ProgressUtilities.Hide();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Shown when the selected elements share no common parameter.
                        MessageBoxUtilities.ShowMessage("messageNoCommonParametersInSelectedElements", MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception exc)
            {
            }
            finally
            {
                EndTransaction();
            }
            ProgressUtilities.Hide();
            ExecuteUpdater = true;
        }
        /// <summary>
        /// Picks the naming configuration file name. With exactly one non-null category in
        /// BidDataHolder, the name is built from that category, so a category named Doors gives
        /// TypeNamingConfiguration__Doors.xml. With zero or several categories, the default file
        /// name is used.
        /// </summary>
        public string GetTypeNamingConfigFileNameByCategories()
        {
            string result = "TypeNamingConfiguration_Default.xml";

            if (this.BidDataHolder.Categories != null && this.BidDataHolder.Categories.Count == 1 &&
                this.BidDataHolder.Categories[0] != null)
            {
                result = "TypeNamingConfiguration__" + this.BidDataHolder.Categories[0].Name + ".xml";
            }

            return result;
        }

        /// <summary>
        /// Dispatches the change-type task through the modal or modeless executor.
        /// </summary>
        public void menuItemChangeType_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemChangeType_ClickTask(sender, e); }, ModelessDomainName);
        }
        /// <summary>
        /// Switches the selected instances to another type of their shared family. The check
        /// supplies the common family. Its symbols are listed in a single-select dialog, sorted by
        /// name, and every family instance whose symbol differs from the picked one is changed.
        /// Unlike the replace handlers, no parameter values are saved or restored.
        /// </summary>
        public void menuItemChangeType_ClickTask(object sender, System.EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                List<Element> selectedElements = LanmeNo.Revit.Extentions.BIDGUI.Utils.BidDataUtils.GetSelectedElements(this.dataGridView);
                if (selectedElements != null && selectedElements.Count > 0)
                {
                    Family commonFamily = null;
                    // The task stops unless the check passes and yields one common family.
                    if (ElementInfoUtils.CheckIfChangeTypeIsAvailable(selectedElements, out commonFamily)
                        && commonFamily != null)
                    {
                        DataTable availableSymbols = new DataTable();
                        availableSymbols.Columns.Add("FamilySymbolName", typeof(string));
                        availableSymbols.Columns.Add("FamilySymbolId", typeof(Autodesk.Revit.DB.ElementId));
                        foreach (FamilySymbol symbol in ElementInfoUtils.Symbols(commonFamily))
                        {
                            availableSymbols.Rows.Add(symbol.Name, symbol.Id);
                        }

                        if (availableSymbols.Rows != null && availableSymbols.Rows.Count > 0)
                        {
                            availableSymbols.DefaultView.Sort = "FamilySymbolName";
                            // The array arguments set up the dialog columns, with the first column
                            // captioned Family Type and the second left without a caption.
                            FormShowData formShowElements = new FormShowData(availableSymbols.DefaultView,
                                "Change Family Type",
                                DataGridViewSelectionMode.FullRowSelect, new bool[2] { true, false },
                                new int[1] { 300 }, new string[2] { "Family Type", "" }, 0.0);
                            formShowElements.EnableDoubleClick();
                            formShowElements.dataGrid.MultiSelect = false;
                            if (formShowElements.ShowDialog() == DialogResult.OK)
                            {
                                DataGridViewSelectedRowCollection selectedRows = formShowElements.dataGrid.SelectedRows;
                                if (selectedRows != null && selectedRows.Count > 0)
                                {
                                    Autodesk.Revit.DB.ElementId symbolid = null;
                                    // Only the first selected row is read. MultiSelect is off, so
                                    // at most one row is expected anyway.
                                    foreach (DataGridViewRow selectedRow in selectedRows)
                                    {
                                        symbolid = (ElementId)selectedRow.Cells["FamilySymbolId"].Value;
                                        break;
                                    }

                                    bool changeTypeTookPlace = false;
                                    // A transaction is opened only for a real symbol id. Otherwise
                                    // the flag stays false and only the finally block runs.
                                    if (symbolid != null && symbolid != Autodesk.Revit.DB.ElementId.InvalidElementId)
                                    {
                                        StartTransaction(sender.ToString());
                                        foreach (Element selectedElement in selectedElements)
                                        {
                                            FamilyInstance elementFamilyInstance = selectedElement as FamilyInstance;
                                            // Non-family-instance elements and instances already
                                            // of the picked type are skipped.
                                            if (elementFamilyInstance != null && elementFamilyInstance.Symbol.Id != symbolid)
                                            {
                                                selectedElement.ChangeTypeId(symbolid);
                                                changeTypeTookPlace = true;
                                            }
                                        }
                                    }

                                    if (changeTypeTookPlace)
                                    {
                                        EndTransaction(false);
                                        this.RefreshDataLightByUpdatingInfoAndSavedParameters(selectedElements);
                                        ProgressUtilities.Hide();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
            }
            finally
            {
                EndTransaction();
            }
            ProgressUtilities.Hide();
            ExecuteUpdater = true;
        }

        public void menuItemReplaceNestedType_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemReplaceNestedType_Click_Task(sender, e); }, ModelessDomainName);
        }
        /// <summary>
        /// Replaces a nested type through ReplaceNestedTypeCommand on the current grid. On success,
        /// EndTransaction is called with false and the whole grid is reloaded. Otherwise it is
        /// called with true. There is no catch here, so exceptions leave the method, but finally
        /// still ends the transaction and restores ExecuteUpdater.
        /// </summary>
        public void menuItemReplaceNestedType_Click_Task(object sender, System.EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                // A menu item's ToString gives its text, which serves as the transaction name.
                // When the sender's text contains datagrid, the localized menu caption is used
                // instead.
                StartTransaction(sender.ToString().ToLower().Contains("datagrid") == false ? sender.ToString() : Ac.Mui.Localization.GetString("menuItemReplaceNestedType"));
                if ( ReplaceNestedTypeCommand.ReplaceNestedType(DocumentHolder.UiApp, dataGridView) == true)
                {
                    EndTransaction(false);
                    RefreshAllDataByUpdatingInfoAndSavedParameters();
                }
                else
                {
                    EndTransaction(true);
                }
            }
            finally
            {
                EndTransaction();
                ExecuteUpdater = true;
            }
        }
        /// <summary>
        /// Dispatches the orientation-calculation task through the modal or modeless executor.
        /// </summary>
        public void menuItemCalculateOrientationConf_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemCalculateOrientationConf_ClickTask(sender, e); }, ModelessDomainName);
        }
        /// <summary>
        /// Computes an orientation value into a text parameter for the chosen elements. Gathering
        /// the elements and parameter follows the flip writer, including by-category parameter
        /// lookup and expanding a single row to the whole category. A configuration loaded by
        /// GetConfiguration is bound to CalculateOrientationForm as its DataContext, so the user's
        /// edits land in the same object passed to OrientationServices.
        /// </summary>
        public void menuItemCalculateOrientationConf_ClickTask(object sender, System.EventArgs e)
        {
            ExecuteUpdater = false;
            string parameterName = null;
            List<Element> selectedElements = null;
            DataGridView dataGridView = this.dataGridView;
            bool byCategory = false;
            Category givenCategory = null;
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                out byCategory, ref givenCategory, ref parameterName, ref selectedElements,
                ref dataGridView, DocumentHolder.CurrentProjectDocument, StorageType.String))
            {
                try
                {
                    StartTransaction(sender.ToString());
                    if (byCategory)
                    {
                        parameterName = InstaceTextParametersGetter.GetParameter(DocumentHolder.CurrentProjectDocument,
                            givenCategory, "", SpecTypeId.String.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(parameterName))
                    {
                        // As in the flip writer, one selected row means every element of the
                        // category held by BidDataHolder.
                        if (selectedElements.Count == 1)
                        {
                            selectedElements = this.BidDataHolder.GetAllElementsAsElementsForCategory(givenCategory.Id.IntOrLong());
                        }

                        if (selectedElements != null && selectedElements.Count > 0)
                        {
                            OrientationForm.CalculateOrientationConfig conf = OrientationForm.CalculateOrientationConfig.GetConfiguration();
                            CalculateOrientationForm calculateOrientationForm =
                                new CalculateOrientationForm();
                            calculateOrientationForm.Title = Ac.Mui.Localization.GetString("menuItemCalculateOrientationConf");
                            calculateOrientationForm.DataContext = conf;
                            System.Nullable<bool> dialogResult = calculateOrientationForm.ShowDialog();
                            // ShowDialog returns a nullable bool here, and only a true result runs
                            // the calculation.
                            if (dialogResult.Value)
                            {
                                List<Element> resultElements = new List<Element>();
                                foreach (Element element in selectedElements)
                                {
                                    // Only elements for which the calculation returns true are
                                    // collected. The refresh below covers just those, not the
                                    // whole selection.
                                    if (OrientationServices.CalculateElementOrientation(element, conf, parameterName))
                                    {
                                        resultElements.Add(element);
                                    }
                                }
                                // When no element yields a value, the explicit end call and the
                                // refresh are skipped, and finally ends the transaction.
                                if (resultElements != null && resultElements.Count > 0)
                                {
                                    EndTransaction(false);
                                    bool parameterExisted =
                                        AddToSelectedAndAllParametersIfNotExist(parameterName, resultElements);
                                    this.RefreshDataLIGHT(resultElements, new List<string>() { parameterName },
                                        parameterExisted);
                                }

                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    EndTransaction();
                }
            }
            ExecuteUpdater = true;
        }
        /// <summary>
        /// Dispatches the area-boundary drawing task through the modal or modeless executor.
        /// </summary>
        public void menuItemDrawAreaBoundaries_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemDrawAreaBoundaries_Click_Task(sender, e); }, ModelessDomainName);
        }
        /// <summary>
        /// Draws area boundary curves for the selected elements with an AreaManager bound to the
        /// current project document. The explicit EndTransaction(false, false) runs only when
        /// drawing returns Result.Succeeded. Errors are shown in a message box, and the grid is not
        /// refreshed.
        /// </summary>
        public void menuItemDrawAreaBoundaries_Click_Task(object sender, System.EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                AreaManager areaManager = new AreaManager(DocumentHolder.CurrentProjectDocument);
                List<Element> elements = BidDataUtils.GetSelectedElements(dataGridView);
                if (elements != null && elements.Count > 0)
                {
                    StartTransaction(sender.ToString());
                    if (areaManager.DrawAreaBoundaryCurves(elements) == Result.Succeeded)
                    {
                        EndTransaction(false, false);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBoxUtilities.ShowMessage1(exc.Message, MessageBoxIcon.Error);
            }
            finally
            {
                EndTransaction();
            }
            ExecuteUpdater = true;
        }
        /// <summary>
        /// Dispatches the create-schedule task through the modal or modeless executor under the
        /// same domain name.
        /// </summary>
        public void menuItemCreateSchedule_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { this.menuItemCreateSchedule_ClickTask(sender, e); }, ModelessDomainName);
        }

    }
}
