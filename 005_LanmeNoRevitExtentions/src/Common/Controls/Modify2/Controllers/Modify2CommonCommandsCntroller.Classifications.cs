/*
 * Implements the classification and shared-parameter commands of an element browser grid in a
 * Revit add-in. The two CreateSharedParametersForCCSS overloads and the shared-parameter branch of
 * InvokeClassificationForm follow the same steps. They collect the bindable categories of the
 * chosen elements and find the open form "MODIFY2_TEST", opening a Transaction only when that form
 * is modeless. Inside a SubTransaction they create text shared parameters, ask the user to confirm
 * the new ones, then write string values and refresh the browser columns. The four menu click
 * handlers hand their work to TaskExecutor, and each opens a classification dialog as flat or
 * hierarchical. Two menu helpers move a known context-menu item to just after another item.
 */
using Ac.Mui;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.UniformatClasificationReader;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities.AppDomainUtils;
namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
        /// <summary>
        /// Creates one text shared parameter per data column of the given rows, except the GUID and
        /// ID columns. It binds them to every bindable category found among the rows' elements and
        /// copies each row's cell values into the matching parameter of its own element. The set of
        /// columns comes from the table of the first row, so all rows are expected to share one
        /// table.
        /// </summary>
        void CreateSharedParametersForCCSS(List<ElementDataRow> elementDataRowList)
        {
            // A null or empty list skips all work and shows only the "no selected elements" error
            // in the else branch.
            if (elementDataRowList != null && elementDataRowList.Count > 0) // we have selectded elements
            {
                // list categories where parameter is to be applied
                // create category set
                CategorySet catSet = new CategorySet();

                // Each element is checked on its own inside a try with an empty catch, so a row
                // whose category cannot be read is skipped instead of stopping the loop.
                foreach (var element in elementDataRowList)
                {
                    try
                    {
                        // Only categories that accept bound parameters go into the set, and the
                        // Contains check keeps each category in it once even when many rows share
                        // it, e.g. ten wall rows add a single Walls entry.
                        if (element!=null && element.element!=null && element.element.Category !=null && 
                            element.element.Category.AllowsBoundParameters && !catSet.Contains(element.element.Category))
                        {
                            catSet.Insert(element.element.Category);
                        }
                    }
                    catch
                    {
                    }
                }

                // If no row has a bindable category, the method ends here without creating
                // anything and without a message.
                if (catSet != null && catSet.Size > 0)
                {
                    string framName = "MODIFY2_TEST";
                    // The transaction handling depends on whether the form named "MODIFY2_TEST"
                    // was opened modally. When no such form is open, nothing below runs and no
                    // message is shown.
                    System.Windows.Forms.Form frm = FormUtilities.GetFormOpen(framName);
                    if (frm != null)
                    {
                        // GetTransaction

                        Transaction collectTransaction = null;
                        // For a modeless form this method opens its own outer Transaction on
                        // _document. The later commit or rollback of collectTransaction applies
                        // only to this case.
                        if (!frm.Modal)
                        {
                            collectTransaction = new Transaction(_document);
                            collectTransaction.Start(ConfigAppDomain.GetComponentDisplayName());
                        }

                        // Revit allows a SubTransaction only inside an open Transaction. In the
                        // modeless case collectTransaction provides that transaction, and in the
                        // modal case one must already be open on _document when this runs.
                        SubTransaction subTransaction = new SubTransaction(_document);

                        subTransaction.Start();


                        try
                        {
                            #region create

                            // Definitions are keyed by parameter name, so assigning by index keeps
                            // exactly one definition per column name.
                            Dictionary<string, SharedParameters.Definition> sharedDefinitions = new Dictionary<string, SharedParameters.Definition>();

                            // Parameter, SpecType, CategorySet, BuiltInParameterGroup, IsInstance

                            foreach (DataColumn dc in elementDataRowList[0].dataRow.Table.Columns)
                            {

                                // The GUID and ID columns identify rows in the browser and never
                                // become parameters. The same two names are skipped again in the
                                // data and column loops below.
                                if (!dc.ColumnName.Equals(GlobalParameters.column_GUID) &&
                                    !dc.ColumnName.Equals(GlobalParameters.column_ID))
                                {
                                    // Following the argument order in the comment above, these
                                    // three classification columns get false as the last flag and
                                    // every other column gets true. This is the only point where
                                    // the columns are treated differently.
                                    if (dc.ColumnName.Equals(GlobalParameters.column_CCSClassCodeAndDescription) ||
                                        dc.ColumnName.Equals(GlobalParameters.column_CCSSubClassCodeAndDescription) ||
                                        dc.ColumnName.Equals(GlobalParameters.column_CCSSpaceMainClassDescription))
                                    #region empty cesss
                                    { 
                                    sharedDefinitions[dc.ColumnName] = (new SharedParameters.Definition(dc.ColumnName,
                                            SpecTypeId.String.Text, catSet, GroupTypeId.Data, false));
                                    }
                                    #endregion
                                    else
                                    {
                                        sharedDefinitions[dc.ColumnName] = (new SharedParameters.Definition(dc.ColumnName,
                                                SpecTypeId.String.Text, catSet, GroupTypeId.Data, true));
                                    }
                                }
                            }

 
                            // Registers the definitions in the active UI document through the
                            // shared parameter file named "C_S_P.txt", with the component display
                            // name passed as its third argument. The outcome is then read back
                            // from the static CreatedParameters and ExistingParameters properties,
                            // so those must be read right after this call.
                            SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document,
                                    "C_S_P.txt", ConfigAppDomain.GetComponentDisplayName(),
                                    sharedDefinitions, false, true, false);


                            #region UI

                            string createdParameters = SharedParameters.CreatedParameters;

                            string existingParameters = SharedParameters.ExistingParameters;

                            var message = string.Empty;
                            bool isEmpty = false;
                            // An empty CreatedParameters means no parameter was new. The text is
                            // padded to " - \n" only for formatting, and isEmpty then suppresses
                            // the dialog, so the run goes straight on to commit.
                            if (string.IsNullOrEmpty(createdParameters))
                            {
                                createdParameters += " - \n";
                                isEmpty = true;
                            }
                            message += string.Format(Localization.GetString("messageSharedParametersCreatedNew"), createdParameters);

                            var result = true;
                            // The OK/Cancel prompt appears only when at least one parameter was
                            // newly created. Cancel or closing the box sets result to false, while
                            // OK keeps it true.
                            if (!string.IsNullOrEmpty(message) && !isEmpty)
                            {
                                if (MessageBox.Show(message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                                {
                                    result = false;
                                }
                            }

                            // On cancel, the subtransaction is undone first and then the outer
                            // modeless transaction, so the new parameters vanish. The return also
                            // skips the column-width step after the try block.
                            if (!result) // dialog cancelled or no
                            {
                                subTransaction.RollBack();

                                if (!frm.Modal)
                                {
                                    // this is for modeless collectTransaction if failed to create a parameter
                                    if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        collectTransaction.RollBack();
                                    }
                                }
                                return;
                            }

                            // The subtransaction is committed before any values are written,
                            // because the parameters must exist on the elements before
                            // GetParameter can find them by name.
                            subTransaction.Commit();
                            #endregion


                            #endregion

                            #region data
                            // Collects each processed column name once, in first-seen order.
                            // RefreshDataLIGHT later receives this list to decide which columns to
                            // show.
                            List<string> visibleColumnsOfBrowser = new List<string>();
                            foreach (ElementDataRow elementDataRow in elementDataRowList)
                            {
                                foreach (DataColumn dc in elementDataRow.dataRow.Table.Columns)
                                {
                                    if (!dc.ColumnName.Equals(GlobalParameters.column_GUID) &&
                                        !dc.ColumnName.Equals(GlobalParameters.column_ID))
                                    {
                                        // Each cell is written inside its own try with an empty
                                        // catch, so a failing element or value leaves that
                                        // parameter unchanged and the loops continue.
                                        try
                                        {
                                            #region column name
                                            if (!visibleColumnsOfBrowser.Contains(dc.ColumnName))
                                            {
                                                visibleColumnsOfBrowser.Add(dc.ColumnName);
                                            }
                                            #endregion

                                            // The parameter is looked up by the column name, and
                                            // only string-storage parameters are written. A column
                                            // whose name matches a numeric or element-id parameter
                                            // is passed over.
                                            Parameter eleMark = elementDataRow.element.GetParameter(dc.ColumnName);
                                            if (eleMark != null && eleMark.StorageType == StorageType.String)
                                            {
                                                // A DBNull cell converts to an empty string, so
                                                // empty and missing values both clear the parameter
                                                // to "" instead of leaving the old text.
                                                if (!string.IsNullOrEmpty(elementDataRow.dataRow[dc].ToString()))
                                                {
                                                    eleMark.Set(elementDataRow.dataRow[dc].ToString());
                                                }
                                                else
                                                {
                                                    eleMark.Set("");
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            // The outer modeless transaction is committed only after the values
                            // are written, so the parameter creation and the value changes land as
                            // one undo step.
                            if (!frm.Modal)
                            {
                                // this is for modeless collectTransaction - parameters were created in subtansaction and subtransanction has to be commited
                                if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                {
                                    collectTransaction.Commit();
                                }
                            }

                            #region additem

                            // Gathers the non-null elements of the rows for
                            // AddToAllParametersIfNeeded, which receives the element list together
                            // with each column name.
                            List<Element> rowElements = new List<Element>();
                            foreach (ElementDataRow elementDataRow in elementDataRowList)
                            {
                                if (elementDataRow != null && elementDataRow.element != null)
                                {
                                    rowElements.Add(elementDataRow.element);
                                }
                            }

                            // update
                            foreach (DataColumn dc in elementDataRowList[0].dataRow.Table.Columns)
                            {
                                if (!dc.ColumnName.Equals(GlobalParameters.column_GUID) &&
                                    !dc.ColumnName.Equals(GlobalParameters.column_ID))
                                {
                                    try
                                    {
                                        // For each column the name is first added to the browser's
                                        // full parameter list (if needed) and then to its selected
                                        // parameters. A failure for one column is swallowed so the
                                        // other columns are still added.
                                        _elementBrowser.AddToAllParametersIfNeeded(dc.ColumnName, rowElements);
                                        _elementBrowser.AddToSelectedParameters(dc.ColumnName);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                            }
                            #endregion

                            #region refresh
                            try
                            {
                                // Refreshes the grid without a single target column name but with
                                // the collected visible columns. An error here is swallowed
                                // because the model changes are already committed.
                                _elementBrowser.RefreshDataLIGHT("",
                                            visibleColumnsOfBrowser,
                                            false, true);
                            }
                            catch (Exception ex)
                            {
                            }
                            #endregion

                            #endregion
                        }
                        catch (Exception ex)
                        {

                            // On an unexpected error the subtransaction is rolled back only if it
                            // is still started. If the error comes after its commit, only the
                            // outer modeless rollback can undo the created parameters.
                            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                            {
                                subTransaction.RollBack();
                            }

                            if (!frm.Modal)
                            {
                                // this is for modeless collectTransaction if some exception - is any?
                                if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                {
                                    collectTransaction.RollBack();
                                }
                            }
                            // After both rollbacks, the exception text is the only feedback to the
                            // user.
                            MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Column widths are recomputed after both success and the error path. The
                        // cancel path returns earlier and never reaches this call.
                        _elementBrowser.bidBrowser.dataGridView.SetAutoColumnWidths(null, 25, false);
                    }
                }
            }
            else
            {
                // Reached only when the row list is null or empty.
                MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), ConfigAppDomain.GetComponentName(),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Does the same as the list overload, but for the browser's selected elements and a single
        /// grid row. Each visible column of that row except ID becomes a text shared parameter, and
        /// the row's cell values are copied into every selected element.
        /// </summary>
        void CreateSharedParametersForCCSS(DataGridViewRow dataGridViewRow)
        {
            // The elements come from the browser selection, not from the row passed in. The row
            // supplies only column names and values, so several selected elements all receive the
            // same values.
            List<Element> selectedElements = _elementBrowser.GetSelectedElements();
            if (selectedElements != null && selectedElements.Count > 0) // we have selectded elements
            {
                // list categories where parameter is to be applied
                // create category set
                CategorySet catSet = new CategorySet();

                // Builds the bindable category set the same way as the list overload, one entry
                // per category, skipping null elements and elements whose category cannot be read.
                foreach (Element element in selectedElements)
                {
                    try
                    {
                        if (element != null && element.Category != null && element.Category.AllowsBoundParameters && !catSet.Contains(element.Category))
                        {
                            catSet.Insert(element.Category);
                        }
                    }
                    catch
                    {
                    }
                }

                // With no bindable category among the selected elements, the method stops here
                // silently.
                if (catSet != null && catSet.Size > 0)
                {
                    string framName = "MODIFY2_TEST";
                    // As in the list overload, the modal state of this form decides whether an
                    // outer transaction is opened here. When the form is missing, nothing happens.
                    System.Windows.Forms.Form frm = FormUtilities.GetFormOpen(framName);
                    if (frm != null)
                    {
                        // GetTransaction

                        Transaction collectTransaction = null;
                        if (!frm.Modal)
                        {
                            collectTransaction = new Transaction(_document);
                            collectTransaction.Start(ConfigAppDomain.GetComponentDisplayName());
                        }

                        SubTransaction subTransaction = new SubTransaction(_document);

                        subTransaction.Start();


                        try
                        {
                            #region create

                            Dictionary<string, SharedParameters.Definition> sharedDefinitions = new Dictionary<string, SharedParameters.Definition>();

                            // Parameter, SpecType, CategorySet, BuiltInParameterGroup, IsInstance

                            foreach (DataGridViewCell dataGridViewRowCell in dataGridViewRow.Cells)
                            {
                                // Only visible columns are used, so hidden grid columns never
                                // become parameters. Unlike the list overload, no GUID column is
                                // excluded here, only ID.
                                if (dataGridViewRowCell.OwningColumn.Visible)
                                {

                                    if (!dataGridViewRowCell.OwningColumn.Name.Equals(GlobalParameters.column_ID))
                                    {
                                        // The same three classification columns get false as the
                                        // last definition flag and every other visible column gets
                                        // true. The dictionary keeps one definition per name.
                                        if (dataGridViewRowCell.OwningColumn.Name.Equals(GlobalParameters.column_CCSClassCodeAndDescription) ||
                                                dataGridViewRowCell.OwningColumn.Name.Equals(GlobalParameters.column_CCSSubClassCodeAndDescription) ||
                                                dataGridViewRowCell.OwningColumn.Name.Equals(GlobalParameters.column_CCSSpaceMainClassDescription))
                                        {
                                        #region empty cesss
                                        sharedDefinitions[dataGridViewRowCell.OwningColumn.Name] = (new SharedParameters.Definition(dataGridViewRowCell.OwningColumn.Name,
                                                SpecTypeId.String.Text, catSet, GroupTypeId.Data, false));
                                        }
                                        #endregion
                                        else
                                        {
                                            sharedDefinitions[dataGridViewRowCell.OwningColumn.Name] = (new SharedParameters.Definition(dataGridViewRowCell.OwningColumn.Name,
                                                    SpecTypeId.String.Text, catSet, GroupTypeId.Data, true));
                                        }
                                    }
                                }
                            }
                        


                            // Parameter creation goes through the same "C_S_P.txt" call as the
                            // list overload, and its result is again read from the static
                            // properties right after it.
                            SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document,
                                    "C_S_P.txt", ConfigAppDomain.GetComponentDisplayName(),
                                    sharedDefinitions, false, true, false);

                            #region UI

                            string createdParameters = SharedParameters.CreatedParameters;

                            string existingParameters = SharedParameters.ExistingParameters;

                            var message = string.Empty;
                            bool isEmpty = false;
                            // The padding and the isEmpty flag work as in the list overload: when
                            // nothing new was created, no prompt appears and the run continues to
                            // commit.
                            if (string.IsNullOrEmpty(createdParameters))
                            {
                                createdParameters += " - \n";
                                isEmpty = true;
                            }
                            message += string.Format(Localization.GetString("messageSharedParametersCreatedNew"),
                            createdParameters);

                            var result = true;
                            if (!string.IsNullOrEmpty(message) && !isEmpty)
                            {
                                if (MessageBox.Show(message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                                {
                                    result = false;
                                }
                            }

                            // On cancel, the subtransaction and then the modeless outer
                            // transaction are rolled back, and the method returns before the
                            // column-width step.
                            if (!result) // dialog cancelled or no
                            {
                                subTransaction.RollBack();

                                if (!frm.Modal)
                                {
                                    // this is for modeless collectTransaction if failed to create a parameter
                                    if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        collectTransaction.RollBack();
                                    }
                                }
                                return;
                            }

                            // The commit comes before any values are written, so the newly created
                            // parameters can be found on the elements.
                            subTransaction.Commit();
                            #endregion


                            #endregion

                            #region data
                            List<string> visibleColumnsOfBrowser = new List<string>();
                            // Every selected element receives the value of every visible non-ID
                            // cell of the one row, e.g. three elements and four columns give
                            // twelve writes.
                            foreach (Element element in selectedElements)
                            {
                                foreach (DataGridViewCell dataGridViewRowCell in dataGridViewRow.Cells)
                                {
                                    if (dataGridViewRowCell.OwningColumn.Visible)
                                    {
                                        if (!dataGridViewRowCell.OwningColumn.Name.Equals(GlobalParameters.column_ID))
                                        {
                                            try
                                            {
                                                #region column name
                                                if (!visibleColumnsOfBrowser.Contains(dataGridViewRowCell.OwningColumn.Name))
                                                {
                                                    visibleColumnsOfBrowser.Add(dataGridViewRowCell.OwningColumn.Name);
                                                }
                                                #endregion

                                                Parameter eleMark = element.GetParameter(dataGridViewRowCell.OwningColumn.Name);
                                                if (eleMark != null && eleMark.StorageType == StorageType.String)
                                                {
                                                    // A cell whose Value is null throws inside the try.
                                                    // The empty catch then leaves that parameter
                                                    // unchanged and moves to the next cell.
                                                    if (!string.IsNullOrEmpty(dataGridViewRowCell.Value.ToString()))
                                                    {
                                                        eleMark.Set(dataGridViewRowCell.Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        eleMark.Set("");
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                            // Commits the modeless outer transaction once all elements have been
                            // written.
                            if (!frm.Modal)
                            {
                                // this is for modeless collectTransaction - parameters were created in subtansaction and subtransanction has to be commited
                                if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                {
                                    collectTransaction.Commit();
                                }
                            }

                            #region additem

                            // update
                            foreach (DataGridViewCell dataGridViewRowCell in dataGridViewRow.Cells)
                            {
                                if (dataGridViewRowCell.OwningColumn.Visible)
                                {
                                    if (!dataGridViewRowCell.OwningColumn.Name.Equals(GlobalParameters.column_ID))
                                    {
                                        try
                                        {
                                            // The selected elements are passed in with each column
                                            // name, and the name is then marked as a selected
                                            // browser parameter. Per-column errors are swallowed.
                                            _elementBrowser.AddToAllParametersIfNeeded(dataGridViewRowCell.OwningColumn.Name, selectedElements);
                                            _elementBrowser.AddToSelectedParameters(dataGridViewRowCell.OwningColumn.Name);
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                }
                            }
                            #endregion

                            #region refresh
                            try
                            {
                                // Refreshes with the visible column names gathered in the write
                                // loop. Refresh errors are ignored because the model changes are
                                // already committed.
                                _elementBrowser.RefreshDataLIGHT("",
                                            visibleColumnsOfBrowser,
                                            false, true);
                            }
                            catch (Exception ex)
                            {
                            }
                            #endregion

                            #endregion
                        }
                        catch (Exception ex)
                        {

                            // Rolls back whichever of the subtransaction and the outer modeless
                            // transaction is still started, then shows the exception text.
                            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                            {
                                subTransaction.RollBack();
                            }

                            if (!frm.Modal)
                            {
                                // this is for modeless collectTransaction if some exception - is any?
                                if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                {
                                    collectTransaction.RollBack();
                                }
                            }
                            MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Runs after success or after a caught error, but not after the cancel
                        // return.
                        _elementBrowser.bidBrowser.dataGridView.SetAutoColumnWidths(null, 25, false);
                    }
                }
            }
            else
            {
                MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), ConfigAppDomain.GetComponentName(),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        #region class single no flat
        /// <summary>
        /// The click handler does no work itself. It wraps the task method in an Action and passes
        /// it to TaskExecutor.ExecuteTaskModalOrModless.
        /// </summary>
        void menuItemOmniClassClassification_Click(object sender, EventArgs e)
        {
            Action action = () => menuItemOmniClassClassification_ClickTask(sender, e);
            TaskExecutor.ExecuteTaskModalOrModless(action);
            
        }

        /// <summary>
        /// Opens the OmniClass file in hierarchical mode (flat false) with the OmniClass level
        /// caption. It asks for shared parameters to be created for the chosen codes.
        /// </summary>
        void menuItemOmniClassClassification_ClickTask(object sender, EventArgs e)
        {
            // setup output form
            InvokeClassificationForm(GlobalParameters.File_omniClassClassification, Localization.GetString("menuItemOmniClassClassification"),
                false, Localization.GetString("globalCaptionOmniTitle"), true);
        }
        #endregion

        #region class single
        void menuItemOmniClassClassificationFlat_Click(object sender, EventArgs e)
        {
            // Like the other handlers, it defers the real work to its _ClickTask method through
            // TaskExecutor.
            Action action = () => menuItemOmniClassClassificationFlat_ClickTask(sender, e);
            TaskExecutor.ExecuteTaskModalOrModless(action);
        }

        /// <summary>
        /// Opens the OmniClass file in flat mode with no level title. createSharedParameters is
        /// false, so the chosen code is copied into one text parameter instead.
        /// </summary>
        void menuItemOmniClassClassificationFlat_ClickTask(object sender, EventArgs e)
        {
            // setup output form
            InvokeClassificationForm(GlobalParameters.File_omniClassClassification, Localization.GetString("menuItemOmniClassClassificationFlat"),
                true, "", false);

        }
        #endregion


        #region class multiple

        void menuItemUniformatClassification_Click(object sender, EventArgs e)
        {
            // Defers the Uniformat hierarchical command to its task method through TaskExecutor.
            Action action = () => menuItemUniformatClassification_ClickTask(sender, e);
            TaskExecutor.ExecuteTaskModalOrModless(action);
        }

        /// <summary>
        /// Same as the OmniClass hierarchical command but reads the Uniformat file and uses the
        /// Uniformat level caption. It also goes down the shared-parameter path.
        /// </summary>
        void menuItemUniformatClassification_ClickTask(object sender, EventArgs e)
        {
            // setup output form

            InvokeClassificationForm(GlobalParameters.File_uniformatClassification, Localization.GetString("menuItemUniformatClassification"),
                false, Localization.GetString("globalCaptionUniTitle"), true);

        }
        #endregion

        #region class single

        void menuItemUniformatClassificationFlat_Click(object sender, EventArgs e)
        {
            // Defers the Uniformat flat command to its task method through TaskExecutor.
            Action action = () => menuItemUniformatClassificationFlat_ClickTask(sender, e);
            TaskExecutor.ExecuteTaskModalOrModless(action);
        }

        /// <summary>
        /// Opens the Uniformat file flat and without a level title, so the code-copy path of
        /// InvokeClassificationForm is used.
        /// </summary>
        void menuItemUniformatClassificationFlat_ClickTask(object sender, EventArgs e)
        {
            // setup output form

            InvokeClassificationForm(GlobalParameters.File_uniformatClassification, Localization.GetString("menuItemUniformatClassificationFlat"),
                true, "", false);

        }
        #endregion


        /// <summary>
        /// Shows the classification dialog for the given file and applies the choice. With
        /// createSharedParameters false, the single chosen code is written into one existing text
        /// parameter. With it true, each selected row code becomes an instance text shared
        /// parameter holding its value. Any exception not caught deeper ends in an error message
        /// box.
        /// </summary>
        void InvokeClassificationForm(string fileName, string formName, bool flat = true,
            string levelTitle = "", bool createSharedParameters = false)
        {
            try
            {
                #region category



                // Gathers the distinct, non-empty category names of the selection. They are used
                // only to preselect a category in the dialog.
                List<Element> elements = _elementBrowser.GetSelectedElements();
                List<string> elementCategories = new List<string>();
                if (elements != null)
                {
                    foreach (Element el in elements)
                    {
                        if (el != null && el.Category != null && !string.IsNullOrEmpty(el.Category.Name) && !elementCategories.Contains(el.Category.Name))
                        {
                            elementCategories.Add(el.Category.Name);
                        }
                    }
                }
                #endregion
                // The dialog reads the given classification file, and the browser's
                // BidLibraryLocation is passed along with it.
                UniformatClassificationForm frmReader = new UniformatClassificationForm(_uiApp, _elementBrowser.BidLibraryLocation,
                    fileName);
                frmReader.LevelTitleString = levelTitle;
                frmReader.Text = formName;

                frmReader.isFlat = flat;

                // In hierarchical mode the code column name is built from the first word of the
                // level title. For example, a title "Group A" gives "Group" plus a space plus
                // GlobalParameters.Column_Code.
                if (!flat)
                {
                    string levelMatch = levelTitle.Split(' ')[0];
                    frmReader.Column_Code = levelMatch + " " + GlobalParameters.Column_Code;
                }

                // The dialog defaults to the all-categories name and switches to a specific
                // category only when the selection has exactly one. A selection of walls and doors
                // keeps the default.
                frmReader.SelectedElementCategoryName = GlobalParameters.All_CategoryName;

                if (elementCategories != null && elementCategories.Count == 1)
                {
                    frmReader.SelectedElementCategoryName = elementCategories[0];
                }

                // The dialog is shown modally, and nothing is changed unless it returns OK with a
                // non-empty codeValue.
                DialogResult wtDialogResult = frmReader.ShowDialog();
                if (wtDialogResult == DialogResult.OK && !string.IsNullOrEmpty(frmReader.codeValue))
                {
                    if (!createSharedParameters)
                    {
                        #region old version - it could be executeble from data grid or from dataRow

                        string shParameterName = null;
                        List<Element> elementList = null;

                        var dataGridView = _elementBrowser.bidBrowser.DataGridView;
                        bool isInstanceParameter = false;
                        Category selectedCategory = null;


                        // The helper fills, through its out and ref arguments, the instance flag,
                        // category, parameter name and element list from the browser grid. A false
                        // result skips the whole copy with no further message.
                        if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isInstanceParameter, 
                            ref selectedCategory, ref shParameterName, ref elementList,
                            ref dataGridView, _uiApp.ActiveUIDocument.Document, StorageType.String))
                        {
                            #region start transaction

                            try
                            {
                                // The transaction caption always uses the OmniClass menu text,
                                // also when this runs for Uniformat.
                                StartTransactionForModeless(Localization.GetString("menuItemOmniClassClassification"));
                                #region kod

                                // For an instance parameter the name returned by the helper is
                                // replaced by the user's choice among the category's instance text
                                // parameters.
                                if (isInstanceParameter)
                                {
                                    //select text parameter to copy to from instance
                                    shParameterName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, selectedCategory, "", SpecTypeId.String.Text);
                                }

                                // user cancelled and there is no parameter like that in instance text parameters
                                if (string.IsNullOrWhiteSpace(shParameterName))
                                {
                                    return;
                                }

                                // The two checks run in order, so a list that starts empty and
                                // then holds one selected element is widened to every element of
                                // the category. Example: 0 elements, then 1 selected, then all
                                // elements in the category.
                                if (elementList.Count == 0)
                                {
                                    elementList = _elementBrowser.GetSelectedElementsCategory(selectedCategory.Id.IntOrLong());
                                }

                                if (elementList.Count == 1)
                                {
                                    elementList = _elementBrowser.GetAllElementsAsElementsForCategory(selectedCategory.Id.IntOrLong());
                                }

                                // The chosen code is written only where the element has a string
                                // parameter of that name. Errors on single elements are swallowed
                                // so the others are still written.
                                foreach (Element element in elementList)
                                {
                                    try
                                    {
                                        var parameter = element.GetParameter(shParameterName);

                                        if (parameter != null && parameter.StorageType == StorageType.String)
                                        {
                                            parameter.Set(frmReader.codeValue);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                // The parameter name is added to the browser's lists before the
                                // refresh so that its column exists. The refresh then targets that
                                // one column.
                                _elementBrowser.AddToAllParametersIfNeeded(shParameterName, elementList); //conunt from all parameters
                                _elementBrowser.AddToSelectedParameters(shParameterName); // column added

                                _elementBrowser.RefreshDataLIGHT(shParameterName, null, true, true); // refresh not seleceted elements
                                #endregion
                            }
                            catch
                            { }
                            finally
                            {
                                // Always reached after the copy, whether it succeeded, returned
                                // early or threw into the empty catch.
                                CommitModelessTransaction(false);
                            }
                            #endregion
                        }
                        #endregion
                    }
                    else
                    {
                        #region new version - create sh params

                        // The shared-parameter path uses the current browser selection, not the
                        // helper's element list.
                        List<Element> selectedElements = _elementBrowser.GetSelectedElements();

                        if (selectedElements != null && selectedElements.Count > 0) // we have selectded elements
                        {
                            // list categories where parameter is to be applied
                            // create category set
                            CategorySet catSet = new CategorySet();

                            // Categories of the selected elements go into the bindable set first,
                            // once each.
                            foreach (Element element in selectedElements)
                            {
                                try
                                {
                                    if (element != null && element.Category != null && element.Category.AllowsBoundParameters && !catSet.Contains(element.Category))
                                    {
                                        catSet.Insert(element.Category);
                                    }
                                }
                                catch
                                {
                                }
                            }


                            // Categories reported by the dialog for the opened file are added too,
                            // so the new parameters also bind to categories beyond those of the
                            // current selection. Duplicates and categories that do not allow bound
                            // parameters are skipped.
                            if (frmReader.OpenedFileCategories != null && frmReader.OpenedFileCategories.Count > 0)
                            {
                                // now for the gathered categories try to add categories from opened file - categories with already filled params if
                                // any item of column was selected
                                foreach (KeyValuePair<int, Category> category in frmReader.OpenedFileCategories)
                                {
                                    try
                                    {
                                        if (category.Value != null && category.Value.Id != null &&
                                            category.Value.AllowsBoundParameters && !catSet.Contains(category.Value))
                                        {
                                            catSet.Insert(category.Value);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }

                            // Parameters are created only when there is at least one bindable
                            // category and at least one selected row code. Otherwise this branch
                            // ends with no message.
                            if (catSet != null && catSet.Size > 0 &&
                                frmReader.SelectedRowCodes != null && frmReader.SelectedRowCodes.Count > 0) // to copy do not create SH params
                            {
                                string framName = "MODIFY2_TEST";
                                // The outer modeless transaction is opened only when this form is
                                // found and is modeless, the same rule as in both
                                // CreateSharedParametersForCCSS overloads.
                                System.Windows.Forms.Form frm = FormUtilities.GetFormOpen(framName);
                                if (frm != null)
                                {
                                    // GetTransaction

                                    Transaction collectTransaction = null;
                                    if (!frm.Modal)
                                    {
                                        collectTransaction = new Transaction(_document);
                                        collectTransaction.Start(ConfigAppDomain.GetComponentDisplayName());
                                    }

                                    SubTransaction subTransaction = new SubTransaction(_document);
                                    subTransaction.Start();


                                    try
                                    {
                                        #region create

                                        Dictionary<string, SharedParameters.Definition> sharedDefinitions =
                                        new Dictionary<string, SharedParameters.Definition>();


                                        // Each selected row code key becomes a parameter name. All
                                        // of them are created with the last flag true, so this
                                        // path has no classification-column exception.
                                        foreach (KeyValuePair<string, string> kvp in frmReader.SelectedRowCodes)
                                        {
                                            sharedDefinitions[kvp.Key] = (new SharedParameters.Definition(kvp.Key, SpecTypeId.String.Text, catSet, GroupTypeId.Data, true));
                                        }

                                        // Creation and the later report reading follow the same
                                        // "C_S_P.txt" pattern as in the
                                        // CreateSharedParametersForCCSS overloads.
                                        SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document,
                                                "C_S_P.txt", ConfigAppDomain.GetComponentDisplayName(),
                                                sharedDefinitions, false, true, false);

                                        #region UI

                                        string createdParameters = SharedParameters.CreatedParameters;

                                        string existingParameters = SharedParameters.ExistingParameters;

                                        var message = string.Empty;
                                        bool isEmpty = false;
                                        // When nothing new was created, isEmpty skips the
                                        // confirmation and the command continues as if OK were
                                        // pressed.
                                        if (string.IsNullOrEmpty(createdParameters))
                                        {
                                            createdParameters += " - \n";
                                            isEmpty = true;
                                        }
                                        message += string.Format(Localization.GetString("messageSharedParametersCreatedNew"),
                                        createdParameters);

                                        var dialResult = true;
                                        if (!string.IsNullOrEmpty(message) && !isEmpty)
                                        {
                                            if (MessageBox.Show(message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                                            {
                                                dialResult = false;
                                            }
                                        }

                                        // On cancel, both transactions are rolled back and the
                                        // method returns. There is no finally block here, so
                                        // nothing else runs.
                                        if (!dialResult) // dialog cancelled or no
                                        {
                                            subTransaction.RollBack();

                                            if (!frm.Modal)
                                            {
                                                // this is for modeless collectTransaction if failed to create a parameter
                                                if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                                {
                                                    collectTransaction.RollBack();
                                                }
                                            }
                                            return;
                                        }

                                        // The commit comes before the values are written, so the
                                        // new parameters exist on the elements when they are
                                        // looked up.
                                        subTransaction.Commit();
                                        #endregion


                                        #endregion



                                        #region data
                                        List<string> visibleColumnsOfBrowser = new List<string>();
                                        // Every selected element gets every code's value. A null
                                        // or empty value clears the string parameter to "".
                                        foreach (Element element in selectedElements)
                                        {
                                            foreach (KeyValuePair<string, string> kvp in frmReader.SelectedRowCodes)
                                            {
                                                try
                                                {
                                                    #region column name
                                                    if (!visibleColumnsOfBrowser.Contains(kvp.Key))
                                                    {
                                                        visibleColumnsOfBrowser.Add(kvp.Key);
                                                    }
                                                    #endregion

                                                    Parameter eleMark = element.GetParameter(kvp.Key);
                                                    if (eleMark != null && eleMark.StorageType == StorageType.String)
                                                    {
                                                        if (!string.IsNullOrEmpty(kvp.Value))
                                                        {
                                                            eleMark.Set(kvp.Value);
                                                        }
                                                        else
                                                        {
                                                            eleMark.Set("");
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        // Commits the outer transaction only in the modeless case,
                                        // after all values are set.
                                        if (!frm.Modal)
                                        {
                                            // this is for modeless collectTransaction - parameters were created in subtansaction and subtransanction has to be commited
                                            if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                            {
                                                collectTransaction.Commit();
                                            }
                                        }

                                        #region additem

                                        // update
                                        foreach (KeyValuePair<string, string> kvp in frmReader.SelectedRowCodes)
                                        {
                                            try
                                            {
                                                _elementBrowser.AddToAllParametersIfNeeded(kvp.Key, selectedElements);
                                                _elementBrowser.AddToSelectedParameters(kvp.Key);
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }
                                        #endregion

                                        #region refresh
                                        try
                                        {
                                            // Refreshes using the code names collected while
                                            // writing. Unlike the CreateSharedParametersForCCSS
                                            // overloads, this path does not recompute column
                                            // widths afterwards.
                                            _elementBrowser.RefreshDataLIGHT("",
                                                visibleColumnsOfBrowser,
                                                false, true);
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        #endregion

                                        #endregion
                                    }
                                    catch (Exception ex)
                                    {

                                        // Rolls back the subtransaction if still started, then the
                                        // outer modeless transaction, and reports the exception
                                        // text.
                                        if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                                        {
                                            subTransaction.RollBack();
                                        }

                                        if (!frm.Modal)
                                        {
                                            // this is for modeless collectTransaction if some exception - is any?
                                            if (collectTransaction != null && collectTransaction.GetStatus() == TransactionStatus.Started)
                                            {
                                                collectTransaction.RollBack();
                                            }
                                        }
                                        MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Shown when the dialog returned a code but the browser has no
                            // selected elements.
                            MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), ConfigAppDomain.GetComponentName(),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything not handled inside, such as errors while building or showing
                // the dialog, and reports it. Any transaction already cleaned up by the inner
                // catches is not touched again.
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #region menu
        /// <summary>
        /// Moves the browser's copy-value item to just after menuItemBefore, and does nothing if
        /// the context menu does not contain it. The item is removed first, so the index is
        /// computed on the list without it. Example: [A, Copy, B] with B: removal gives [A, B],
        /// index 1, 1 + 1 equals the count 2, so Copy is appended as [A, B, Copy].
        /// </summary>
        protected void AddCopyValueItemAfterItem(ToolStripMenuItem menuItemBefore)
        {
            if (this.GridContextMenu.Items.Contains(this._elementBrowser.menuItemCopyValue))
            {
                this.GridContextMenu.Items.Remove(this._elementBrowser.menuItemCopyValue);

                int index = this.GridContextMenu.Items.IndexOf(menuItemBefore);

                // If menuItemBefore is missing, IndexOf gives -1 and the item is inserted at
                // position 0. An empty menu makes 0 equal the count, so the item is appended
                // instead.
                if (index + 1 != GridContextMenu.Items.Count)
                {
                    this.GridContextMenu.Items.Insert(index + 1, this._elementBrowser.menuItemCopyValue);
                }
                else
                {
                    this.GridContextMenu.Items.Add(this._elementBrowser.menuItemCopyValue);
                }
            }
        }

        /// <summary>
        /// Moves the calculate-value item the same way: remove it, locate menuItemBefore, then
        /// insert it after that item or append it when that item is last.
        /// </summary>
        protected void AddCalculateValueItemAfterItem(ToolStripMenuItem menuItemBefore)
        {
            if (this.GridContextMenu.Items.Contains(this._elementBrowser.miCalculateValue))
            {
                this.GridContextMenu.Items.Remove(this._elementBrowser.miCalculateValue);

                int index = this.GridContextMenu.Items.IndexOf(menuItemBefore);

                // Insert would also accept an index equal to the count. The separate Add branch
                // only handles the case where menuItemBefore is the last item.
                if (index + 1 != GridContextMenu.Items.Count)
                {
                    this.GridContextMenu.Items.Insert(index + 1, this._elementBrowser.miCalculateValue);
                }
                else
                {
                    this.GridContextMenu.Items.Add(this._elementBrowser.miCalculateValue);
                }
            }
        }
        #endregion
    }
}
