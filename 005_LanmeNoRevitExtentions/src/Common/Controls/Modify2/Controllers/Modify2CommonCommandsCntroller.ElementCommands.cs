/*
 * Implements the grid context-menu commands that modify the selected Revit elements. These include
 * replacing a family type while keeping the values in the selected columns, allowing or
 * disallowing wall joins, writing flip, orientation, swing-direction and host-mark data into a
 * text parameter, building the coordinate and elevation submenus, and exploding walls. Each
 * *_Click handler only hands its *_ClickTask to TaskExecutor.ExecuteTaskModalOrModless. The
 * parameter-writing tasks follow one sequence: read the category, parameter name and elements from
 * the grid; start the modeless transaction; optionally resolve a text parameter name; widen a
 * one-element selection; write; register the column and refresh. CommitModelessTransaction(false)
 * always runs in their finally blocks.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using System.ComponentModel;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
        #region Read to Mep and back to Parameters

        /// <summary>
        /// Captures a ParameterInformation for each requested name that resolves on the instance
        /// and passes IsValidParameterForCopying, in the order of neededParameters. Names that do
        /// not qualify are dropped, so an empty name list, or one with no copyable parameters,
        /// gives an empty list.
        /// </summary>
        private List<ParameterInformation> SaveParameters(FamilyInstance fi, List<string> neededParameters)
        {
            List<ParameterInformation> parameters = new();
            foreach (string parName in neededParameters)
            {
                // The lookup is by parameter name, which matches how RestoreParameters later
                // writes the values back with RestoreParameterByName.
                Parameter param = ParameterUtilsAc.GetParameter(fi, parName);
                if (ParameterInformation.IsValidParameterForCopying(param))
                {
                    ParameterInformation information = new(param);
                    parameters.Add(information);
                }
            }

            return parameters;
        }

        /// <summary>
        /// Writes the captured values back onto the instance one by one. Each restore is isolated,
        /// so a parameter that fails, for example because the new type no longer exposes it, is
        /// skipped and the rest are still written.
        /// </summary>
        public void RestoreParameters(FamilyInstance fi, List<ParameterInformation> parameters)
        {
            foreach (ParameterInformation param in parameters)
            {
                // The catch only continues the loop, so restore failures never reach the caller
                // and leave no trace.
                try
                {
                    param.RestoreParameterByName(fi);
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }
        #endregion

        #region ReplaceFamilyType

        /// <summary>
        /// Lets the user pick a new type for the selected elements and applies it. Values in the
        /// selected grid columns are captured before the change and restored afterwards. Changes
        /// persist only when at least one element actually changed type and the transaction was
        /// committed; otherwise the finally block rolls back any transaction that is still started.
        /// </summary>
        private void ReplaceFamilyType()
        {
            Transaction t = null;
            try
            {
                // A transaction is opened here only when the host form is modeless. For a modal
                // form, or when looking up the form throws, t stays null and the method neither
                // commits nor rolls back anything itself.
                try
                {
                    var frm = _elementBrowser.FindForm();
                    if (!frm.Modal)
                    {
                        t = TransactionUtilities.Start(_document,frm.Text);
                    }
                }
                catch  { }

                // The selected grid column names double as the list of parameter names to preserve
                // across the type change.
                List<Element> elements = _elementBrowser.GetSelectedElements();

                List<string> columnNames = _elementBrowser.GetSelectedColumnsNames();

                // Returning inside the try still runs the finally block, which rolls back the
                // transaction opened above.
                if (elements.Count == 0)
                {
                    return;
                }

                // CheckIfChangeTypeIsAvailable gates the dialog; when it returns false the method
                // exits the same way as an empty selection.
                if (CheckIfChangeTypeIsAvailable(elements) == false)
                {
                    return;
                }

                // The type browser is configured for a pure type swap, and the category of the
                // first selected element decides which types it offers. For a mixed selection the
                // other elements are filtered later by IsValidType.
                Revit.Extentions.Forms.CategoryBrowserForm frmCategoryTypeChange = new Revit.Extentions.Forms.CategoryBrowserForm();
                frmCategoryTypeChange.ShowKeepOldDimensionsCheckBox(false);
                frmCategoryTypeChange.buttonEditFamilySetVisible(false);
                frmCategoryTypeChange.buttonCloseVisible(true);
                frmCategoryTypeChange.buttonOkVisible(true);
                frmCategoryTypeChange.InitializeForTypeChange(_uiApp, elements[0].Category.Id, elements);
                frmCategoryTypeChange.Text = Ac.Mui.Localization.GetString("menuItemReplaceElement");

                // Cancelling the dialog, or confirming without a selected type, falls through to
                // the finally block and rolls back.
                if (frmCategoryTypeChange.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (frmCategoryTypeChange.SelectedElementId != null)
                    {
                        List<ParameterInformation> parameters = null;

                        bool operationSuccess = false;

                        foreach (Element el in elements)
                        {
                            // The progress window is opened lazily on the first loop pass and
                            // closed after the loop, in the catch block, or in both branches
                            // below.
                            if (Progress.IsShown == false)
                            {
                                Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true);
                            }

                            // Elements for which the chosen type is not valid are skipped silently
                            // rather than failing the whole batch.
                            if (el.IsValidType(frmCategoryTypeChange.SelectedElementId))
                            {
                                // Elements already of the chosen type are left untouched and do
                                // not count as a success. For example, with three selected
                                // elements of which two already use the target symbol, only one is
                                // changed, but operationSuccess becomes true and the transaction
                                // is committed.
                                if ((el as FamilyInstance).Symbol.Id != frmCategoryTypeChange.SelectedElementId)
                                {
                                    // The save, change and restore order matters. The values must
                                    // be read before ChangeTypeId and written back after it, on
                                    // the same instance.
                                    parameters = SaveParameters(el as FamilyInstance, columnNames);
                                    el.ChangeTypeId(frmCategoryTypeChange.SelectedElementId);
                                    RestoreParameters(el as FamilyInstance, parameters);
                                    operationSuccess = true;
                                }
                            }
                        }

                        if (Progress.IsShown)
                        {
                            Progress.Hide();
                        }

                        // When no element changed, the transaction is not committed here, so the
                        // finally block rolls it back.
                        if (operationSuccess)
                        {
                            if (t != null)
                            {
                                TransactionUtilities.Commit(t);
                            }
                            _elementBrowser.RefreshDataLIGHT();
                            if (Progress.IsShown)
                            {
                                Progress.Hide();
                            }
                        }
                        else
                        {
                            if (Progress.IsShown)
                            {
                                Progress.Hide();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the batch is shown to the user as a message box, and the
                // finally block then discards every change made so far by rolling back.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (t != null)
                {
                    // Only a transaction still in the Started state is rolled back; a committed
                    // one is left as it is.
                    if (TransactionUtilities.GetStatus(t) == TransactionStatus.Started)
                    {
                        TransactionUtilities.RollBack(t);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the walls among the selected grid elements, in selection order. Non-wall
        /// elements are dropped, and an empty list comes back when no walls are selected.
        /// </summary>
        public List<Wall> GetSelectwedWalls()
        {
            List<Element> elements = _elementBrowser.GetSelectedElements();

            List<Wall> walls = new List<Wall>();
            foreach (Element el in elements)
            {
                if (el is Wall)
                {
                    Wall w = el as Wall;
                    if (w != null)
                    {
                        walls.Add(w);
                    }
                }
            }

            return walls;
        }

        /// <summary>
        /// Queues menuItemAllowWallJoinsAtEnd_ClickTask through the task executor, which runs it
        /// modally or modelessly.
        /// </summary>
        public void menuItemAllowWallJoinsAtEnd_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemAllowWallJoinsAtEnd_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Allows joins at both ends of every selected wall and ignores any other selected element.
        /// No transaction is opened in this method.
        /// </summary>
        public void menuItemAllowWallJoinsAtEnd_ClickTask(object sender, EventArgs e)
        {
            List<Element> elements = _elementBrowser.GetSelectedElements();
           
            foreach (var element in elements)
            {
                if (element is Wall)
                {
                    // End indices 0 and 1 are the two ends of the wall's location curve, so both
                    // ends are changed.
                    WallUtils.AllowWallJoinAtEnd(element as Wall, 0);
                    WallUtils.AllowWallJoinAtEnd(element as Wall, 1);
                }
            }
        }

        /// <summary>
        /// Queues menuItemDisallowWallJoinsAtEnd_ClickTask through the task executor, which runs it
        /// modally or modelessly.
        /// </summary>
        public void menuItemDisallowWallJoinsAtEnd_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemDisallowWallJoinsAtEnd_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Mirror image of the allow task: it disallows joins at ends 0 and 1 of each selected
        /// wall, skips non-walls, and opens no transaction itself.
        /// </summary>
        public void menuItemDisallowWallJoinsAtEnd_ClickTask(object sender, EventArgs e)
        {
            List<Element> elements = _elementBrowser.GetSelectedElements();
          
            foreach (var element in elements)
            {
                if (element is Wall)
                {
                    WallUtils.DisallowWallJoinAtEnd(element as Wall, 0);
                    WallUtils.DisallowWallJoinAtEnd(element as Wall, 1);
                }
            }
        }

        /// <summary>
        /// Queues menuItemWriteHandFlipOrientation_ClickTask through the task executor, which runs
        /// it modally or modelessly.
        /// </summary>
        private void menuItemWriteHandFlipOrientation_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemWriteHandFlipOrientation_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Writes a flipped or not-flipped state text for the target elements into a text
        /// parameter, then shows that parameter as a grid column. The outer try discards any
        /// exception from reading the grid data, and the inner one discards exceptions from the
        /// write itself.
        /// </summary>
        private void menuItemWriteHandFlipOrientation_ClickTask(object sender, EventArgs e)
        {
            try
            {
                string nameToSave = null;
                List<Element> elements = null;

                DataGridView dgv = this._elementBrowser.bidBrowser.DataGridView;

                bool hasFoundParameter = false;

                Category selectedCategory = null;

                // The grid helper fills in the category, the target parameter name and the element
                // list, and reports whether usable data was found. Nothing below runs, and no
                // transaction is started, when it returns false.
                bool dataFound = CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out hasFoundParameter, ref selectedCategory,  ref nameToSave, ref elements, ref dgv, this._uiApp.ActiveUIDocument.Document, StorageType.Integer);
                if (dataFound)
                {
                    try
                    {
                        // The modeless transaction is started before any model change, and
                        // CommitModelessTransaction in the finally block closes it on every path,
                        // including the early return and swallowed exceptions.
                        this.StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemWriteHandFlipOrientation"));

                        // When the helper sets hasFoundParameter, the name from the grid is
                        // replaced by the result of InstaceTextParametersGetter.GetParameter,
                        // which is restricted to text parameters of the selected category.
                        if (hasFoundParameter)
                        {
                            nameToSave = LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter(this._uiApp.ActiveUIDocument.Document, selectedCategory, "", SpecTypeId.String.Text);
                        }

                        // A missing or blank parameter name ends the task here; the finally block
                        // still commits the already started transaction.
                        if (string.IsNullOrWhiteSpace(nameToSave)) { return; }
                        // A single element is treated as a request for the whole category. For
                        // example, one selected door row causes every door element known to the
                        // browser to be written.
                        if (elements.Count == 1)
                        {
                            elements = this._elementBrowser.GetAllElementsAsElementsForCategory(selectedCategory.Id.IntOrLong());
                        }

                        // The two localized captions are passed as the texts for the not
                        // flipped/mirrored and flipped/mirrored states, and the menu item text is
                        // passed along with them. The element list goes by ref, so Write may
                        // replace it.
                        bool operatinonSucceesful = SwingDirection.SwingDirection.Write(this._uiApp.ActiveUIDocument.Document, selectedCategory, nameToSave, ref elements, Ac.Mui.Localization.GetString("globalCaptionNotFlippedMirrored"), Ac.Mui.Localization.GetString("globalCaptionFlippedMirrored"), true, this.menuItemWriteHandFlipOrientation.Text, true, false);
                        if (operatinonSucceesful)
                        {
                            // The column is registered, selected and refreshed only after a
                            // successful write, so a failed write leaves the grid as it was.
                            this._elementBrowser.AddToAllParametersIfNeeded(nameToSave, elements);
                            this._elementBrowser.AddToSelectedParameters(nameToSave);
                            this._elementBrowser.RefreshDataLIGHT(nameToSave, null, true, true);
                        }
                    }
                    catch { }
                    finally
                    {
                        CommitModelessTransaction(false);
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Queues menuItemCalculateOrientation_ClickTask through the task executor, which runs it
        /// modally or modelessly.
        /// </summary>
        private void menuItemCalculateOrientation_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemCalculateOrientation_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Stores each target element's orientation, computed by OrientationServices, in a text
        /// parameter, then shows that parameter as a grid column.
        /// </summary>
        private void menuItemCalculateOrientation_ClickTask(object sender, EventArgs e)
        {
            string? nameToSave = null;
            List<Element>? elements = null;

            DataGridView dgv = this._elementBrowser.bidBrowser.DataGridView;

            Autodesk.Revit.DB.Category selectedCategory = null;
            bool hasFoundParameter = false;
            // Uses the same grid-data extraction as the flip command. When it returns false,
            // nothing is written and no transaction is started.
            bool dataFound = CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out hasFoundParameter, ref selectedCategory,  ref nameToSave, ref elements, ref dgv, this._uiApp.ActiveUIDocument.Document, StorageType.Integer);
            if (dataFound)
            {
                try
                {
                    this.StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemCalculateOrientation"));

                    if (hasFoundParameter)
                    {
                        nameToSave = LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter(this._uiApp.ActiveUIDocument.Document, selectedCategory, "", SpecTypeId.String.Text);
                    }
                    // A blank name stops the task; the transaction started above is still
                    // committed by the finally block.
                    if (string.IsNullOrWhiteSpace(nameToSave)) { return; }
                    // As in the flip command, a single element is widened to every browser element
                    // of the selected category.
                    if (elements.Count == 1)
                    {
                        elements = this._elementBrowser.GetAllElementsAsElementsForCategory(selectedCategory.Id.IntOrLong());
                    }

                    // Elements are processed one at a time inside the single modeless transaction,
                    // so all orientations land in one undoable step. An exception in one element
                    // ends the loop, but the finally block still commits what has been saved up to
                    // that point.
                    foreach (Element el in elements)
                    {
                        OrientationServices.SaveElementOrientation(el, nameToSave);
                    }
                    // The column is registered for exactly the elements that were written to, and
                    // then refreshed in place.
                    this._elementBrowser.AddToAllParametersIfNeeded(nameToSave, elements);
                    this._elementBrowser.AddToSelectedParameters(nameToSave);
                    this._elementBrowser.RefreshDataLIGHT(nameToSave, null, true, true);
                }
                catch { }
                finally
                {
                    CommitModelessTransaction(false);
                }
            }
        }

        /// <summary>
        /// Queues menuItemSetSwingDirection_ClickTask through the task executor, which runs it
        /// modally or modelessly.
        /// </summary>
        private void menuItemSetSwingDirection_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemSetSwingDirection_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Writes swing-direction text into a parameter through SwingDirection.Write, using the
        /// overload with null captions. Unlike the flip command, it passes a null element list when
        /// the selection is too small.
        /// </summary>
        private void menuItemSetSwingDirection_ClickTask(object sender, EventArgs e)
        {
            string? nameToSave = null;
            List<Element>? elements = null;

            DataGridView dgv = this._elementBrowser.bidBrowser.DataGridView;

            bool hasFoundParameter = false;
            Autodesk.Revit.DB.Category selectedCategory = null;
            bool dataFound = CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out hasFoundParameter, ref selectedCategory, ref nameToSave, ref elements, ref dgv, this._uiApp.ActiveUIDocument.Document, StorageType.Integer);
            if (dataFound)
            {
                try
                {
                    this.StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemSetSwingDirection"));

                    if (hasFoundParameter)
                    {
                        nameToSave = LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter(this._uiApp.ActiveUIDocument.Document, selectedCategory, "", SpecTypeId.String.Text);
                    }
                    if (string.IsNullOrWhiteSpace(nameToSave)) { return; }
                    // Zero or one elements become null rather than a category list, which leaves
                    // Write to decide which elements to process.
                    if (elements.Count == 0 || elements.Count == 1) { elements = null; }
                    if (SwingDirection.SwingDirection.Write(this._uiApp.ActiveUIDocument.Document, selectedCategory, nameToSave, ref elements, null, null))
                    {
                        // If the element list is still null after Write, every element in the
                        // browser is used to register the new column. For example, with one row
                        // selected the column ends up registered for the whole grid.
                        if (elements == null)
                        {
                            elements = _elementBrowser.GetAllElementsAsElements();
                        }
                        this._elementBrowser.AddToAllParametersIfNeeded(nameToSave, elements);
                        this._elementBrowser.AddToSelectedParameters(nameToSave);
                        this._elementBrowser.RefreshDataLIGHT(nameToSave, null, true, true);
                    }
                }
                catch { }
                finally
                {
                    CommitModelessTransaction(false);
                }
            }
        }

        #region Coordinates and elevations menu items
        /// <summary>
        /// Builds the coordinates submenu with six items, shared and then project, each by start,
        /// middle and end point. It inserts the submenu into GridContextMenu at index. The index
        /// must lie between 0 and the current item count, or Insert throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void InitalizeCalculateCoordinatesMenuItem(int index)
        {
            // Each item's text comes from the localization resource of the same key as its Name,
            // and each item is wired to its own click handler.
            this.menuItemCalculateCoordinatesSharedByStartPoint = new System.Windows.Forms.ToolStripMenuItem();
            // 
            // menuItemCalculateSharedByStartPoint
            // 
            this.menuItemCalculateCoordinatesSharedByStartPoint.Name = "menuItemSharedByStartPoint";
            this.menuItemCalculateCoordinatesSharedByStartPoint.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateCoordinatesSharedByStartPoint.Text = Ac.Mui.Localization.GetString("menuItemSharedByStartPoint");
            this.menuItemCalculateCoordinatesSharedByStartPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesSharedByStartPoint_Click);
            //
            //menuItemCalculateSharedByMiddlePoint
            //

            this.menuItemCalculateCoordinatesSharedByMiddlePoint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateCoordinatesSharedByMiddlePoint.Name = "menuItemSharedByMiddlePoint";
            this.menuItemCalculateCoordinatesSharedByMiddlePoint.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateCoordinatesSharedByMiddlePoint.Text = Ac.Mui.Localization.GetString("menuItemSharedByMiddlePoint");
            this.menuItemCalculateCoordinatesSharedByMiddlePoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesSharedByMiddlePoint_Click);
            // 
            // menuItemCalculateSharedByEndPoint
            // 

            this.menuItemCalculateCoordinatesSharedByEndPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateCoordinatesSharedByEndPoint.Name = "menuItemSharedByEndPoint";
            this.menuItemCalculateCoordinatesSharedByEndPoint.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateCoordinatesSharedByEndPoint.Text = Ac.Mui.Localization.GetString("menuItemSharedByEndPoint");
            this.menuItemCalculateCoordinatesSharedByEndPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesSharedByEndPoint_Click);
            // 
            // menuItemCalculateProjectByStartPoint
            // 
            this.menuItemCalculateCoordinatesProjectByStartPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateCoordinatesProjectByStartPoint.Name = "menuItemProjectByStartPoint";
            this.menuItemCalculateCoordinatesProjectByStartPoint.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateCoordinatesProjectByStartPoint.Text = Ac.Mui.Localization.GetString("menuItemProjectByStartPoint");
            this.menuItemCalculateCoordinatesProjectByStartPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesProjectByStartPoint_Click);

            //
            // menuItemCalculateProjectByMiddlePoint
            // 

            this.menuItemCalculateCoordinatesProjectByMiddlePoint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateCoordinatesProjectByMiddlePoint.Name = "menuItemProjectByMiddlePoint";
            this.menuItemCalculateCoordinatesProjectByMiddlePoint.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateCoordinatesProjectByMiddlePoint.Text = Ac.Mui.Localization.GetString("menuItemProjectByMiddlePoint");
            this.menuItemCalculateCoordinatesProjectByMiddlePoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesProjectByMiddlePoint_Click);
            // 
            // menuItemCalculateProjectByEndPoint
            // 
            this.menuItemCalculateCoordinatesProjectByEndPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateCoordinatesProjectByEndPoint.Name = "menuItemProjectByEndPoint";
            this.menuItemCalculateCoordinatesProjectByEndPoint.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateCoordinatesProjectByEndPoint.Text = Ac.Mui.Localization.GetString("menuItemProjectByEndPoint");
            this.menuItemCalculateCoordinatesProjectByEndPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesProjectByEndPoint_Click);

            // 
            // menuItemCalculateCoordinates
            // 
            this.menuItemCalculateCoordinates = new System.Windows.Forms.ToolStripMenuItem();
            // The order in this array is the order shown in the dropdown, independent of the
            // creation order above.
            this.menuItemCalculateCoordinates.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCalculateCoordinatesSharedByStartPoint,
            this.menuItemCalculateCoordinatesSharedByMiddlePoint,
            this.menuItemCalculateCoordinatesSharedByEndPoint,
            this.menuItemCalculateCoordinatesProjectByStartPoint,
            this.menuItemCalculateCoordinatesProjectByMiddlePoint,
            this.menuItemCalculateCoordinatesProjectByEndPoint});
            this.menuItemCalculateCoordinates.Name = "menuItemCalculateCoordinates";
            this.menuItemCalculateCoordinates.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateCoordinates.Text = Ac.Mui.Localization.GetString("menuItemCalculateCoordinates");

            // Only the parent item is inserted into the context menu; the six children are
            // reachable only through its dropdown.
            this.GridContextMenu.Items.Insert(index, this.menuItemCalculateCoordinates);
        }

        /// <summary>
        /// Builds the elevations submenu with six items, top and bottom for each of project, shared
        /// and level, and inserts it at index in GridContextMenu. The same index range rule applies
        /// as for the coordinates submenu.
        /// </summary>
        public void InitalizeCalculateElevationsMenuItem(int index)
        {
            this.menuItemCalculateElevationsProjectTop = new System.Windows.Forms.ToolStripMenuItem();

            this.menuItemCalculateElevationsProjectTop.Name = "menuItemCalculateElevationsProjectTop";
            this.menuItemCalculateElevationsProjectTop.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateElevationsProjectTop.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsProjectTop");
            this.menuItemCalculateElevationsProjectTop.Click += new System.EventHandler(this.menuItemCalculateElevationsProjectTop_Click);
            // 
            // menuItemCalculateElevationsProjectBottom
            // 
            this.menuItemCalculateElevationsProjectBottom = new System.Windows.Forms.ToolStripMenuItem();

            this.menuItemCalculateElevationsProjectBottom.Name = "menuItemCalculateElevationsProjectBottom";
            this.menuItemCalculateElevationsProjectBottom.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateElevationsProjectBottom.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsProjectBottom");
            this.menuItemCalculateElevationsProjectBottom.Click += new System.EventHandler(this.menuItemCalculateElevationsProjectBottom_Click);

            //
            // menuItemCalculateElevationsSharedTop
            // 

            this.menuItemCalculateElevationsSharedTop = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateElevationsSharedTop.Name = "menuItemCalculateElevationsSharedTop";
            this.menuItemCalculateElevationsSharedTop.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateElevationsSharedTop.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsSharedTop");
            this.menuItemCalculateElevationsSharedTop.Click += new System.EventHandler(this.menuItemCalculateElevationsSharedTop_Click);
            // 
            // menuItemCalculateElevationsSharedBottom
            // 

            this.menuItemCalculateElevationsSharedBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateElevationsSharedBottom.Name = "menuItemCalculateElevationsSharedBottom";
            this.menuItemCalculateElevationsSharedBottom.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateElevationsSharedBottom.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsSharedBottom");
            this.menuItemCalculateElevationsSharedBottom.Click += new System.EventHandler(this.menuItemCalculateElevationsSharedBottom_Click);
            //
            //menuItemCalculateElevationsLevelTop
            //
            this.menuItemCalculateElevationsLevelTop = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateElevationsLevelTop.Name = "menuItemCalculateElevationsLevelTop";
            this.menuItemCalculateElevationsLevelTop.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateElevationsLevelTop.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsLevelTop");
            this.menuItemCalculateElevationsLevelTop.Click += new System.EventHandler(this.menuItemCalculateElevationsLevelTop_Click);

            // 
            //menuItemCalculateElevationsLevelBottom
            //
            this.menuItemCalculateElevationsLevelBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCalculateElevationsLevelBottom.Name = "menuItemCalculateElevationsLevelBottom";
            this.menuItemCalculateElevationsLevelBottom.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateElevationsLevelBottom.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsLevelBottom");
            this.menuItemCalculateElevationsLevelBottom.Click += new System.EventHandler(this.menuItemCalculateElevationsLevelBottom_Click);

            // 
            // menuItemCalculateElevations
            // 
            this.menuItemCalculateElevations = new System.Windows.Forms.ToolStripMenuItem();
            // The dropdown lists the shared items first, then project, then level, which differs
            // from the order in which the items are created above.
            this.menuItemCalculateElevations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCalculateElevationsSharedTop,
            this.menuItemCalculateElevationsSharedBottom,
            this.menuItemCalculateElevationsProjectTop,
            this.menuItemCalculateElevationsProjectBottom,
            this.menuItemCalculateElevationsLevelTop,
            this.menuItemCalculateElevationsLevelBottom});
            this.menuItemCalculateElevations.Name = "menuItemCalculateElevations";
            this.menuItemCalculateElevations.Size = new System.Drawing.Size(203, 22);
            this.menuItemCalculateElevations.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevations");

            this.GridContextMenu.Items.Insert(index, this.menuItemCalculateElevations);
        }
        #endregion

        #region ExplodeWall
        /// <summary>
        /// Queues menuItemExplodeWall_ClickTask through the task executor, which runs it modally or
        /// modelessly.
        /// </summary>
        private void menuItemExplodeWall_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemExplodeWall_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Explodes the selected elements with the ExplodeWall runner, then rebuilds the browser's
        /// element set from scratch, because the set of walls itself has changed.
        /// </summary>
        private void menuItemExplodeWall_ClickTask(object sender, EventArgs e)
        {
            Revit.Extentions.ExplodeWall.CommandRunner runner = new Revit.Extentions.ExplodeWall.CommandRunner(this._uiApp);
            List<Element> selected = this._elementBrowser.GetSelectedElements();

            runner.Explode(selected);

            List<ElementInfoCS> allInfoClass = new List<ElementInfoCS>();

            // Every non-type wall from each document returned by GetAllDocuments is collected, not
            // just the active document's walls.
            foreach (Autodesk.Revit.DB.Document doc in LanmeNo.ElementUtils.DocumentUtils.GetAllDocuments(this._uiApp.ActiveUIDocument.Document))
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType();

                foreach (Autodesk.Revit.DB.Element rEl in collector)
                {
                    ElementInfoCS elInfo = new ElementInfoCS(rEl);
                    // Walls whose document has a different path from the active document are
                    // flagged ReadOnly, so only the active document's walls stay editable in the
                    // grid.
                    if (this._uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                    {
                        elInfo.ReadOnly = true;
                    }
                    allInfoClass.Add(elInfo);
                }
            }

            // Replacing the whole element set calls for RefreshDataHEAVY; the other commands only
            // add a column and use RefreshDataLIGHT.
            this._elementBrowser.SetAllElememts(allInfoClass);
            this._elementBrowser.RefreshDataHEAVY();
        }
        #endregion

        #region CopyHostElementMark
        /// <summary>
        /// Queues menuItemCopyHostElementMark_ClickTask through the task executor, which runs it
        /// modally or modelessly.
        /// </summary>
        private void menuItemCopyHostElementMark_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemCopyHostElementMark_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Copies each element's host mark into a text parameter with CopyHostElementMarkCommand,
        /// then shows that parameter as a grid column. It uses the same transaction and early-exit
        /// pattern as the other parameter-writing commands.
        /// </summary>
        private void menuItemCopyHostElementMark_ClickTask(object sender, EventArgs e)
        {
            string? nameToSave = null;
            List<Element> elements = null;

            DataGridView dgv = this._elementBrowser.bidBrowser.DataGridView;

            bool hasFoundParameter = false;
            Autodesk.Revit.DB.Category selectedCategory = null;
            bool dataFound = CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out hasFoundParameter, ref selectedCategory,  ref nameToSave, ref elements, ref dgv, this._uiApp.ActiveUIDocument.Document, StorageType.Integer);
            if (dataFound)
            {
                try
                {
                    this.StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemCopyHostElementMark"));

                    if (hasFoundParameter)
                    {
                        nameToSave = LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter(this._uiApp.ActiveUIDocument.Document, selectedCategory, "", SpecTypeId.String.Text);
                    }
                    if (string.IsNullOrWhiteSpace(nameToSave)) { return; }
                    // The element list is widened in two steps. An empty list is first replaced by
                    // the grid's selected elements of the category; if that gives exactly one
                    // element, the next check widens it to the whole category. For example, zero
                    // from the helper and one selected wall leads to every wall in the browser.
                    if (elements.Count == 0)
                    {
                        elements = this._elementBrowser.GetSelectedElementsCategory(selectedCategory.Id.IntOrLong());
                    }

                    if (elements.Count == 1)
                    {
                        elements = this._elementBrowser.GetAllElementsAsElementsForCategory(selectedCategory.Id.IntOrLong());
                    }

                    // The grid is updated only when CopyHostElementMark reports success, and the
                    // finally block commits the transaction either way.
                    if (CopyHostElementMarkCommand.CopyHostElementMark(nameToSave, elements))
                    {
                        this._elementBrowser.AddToAllParametersIfNeeded(nameToSave, elements);
                        this._elementBrowser.AddToSelectedParameters(nameToSave);
                        this._elementBrowser.RefreshDataLIGHT(nameToSave, null, true, true);
                    }
                }
                catch { }
                finally
                {
                    CommitModelessTransaction(false);
                }
            }
        }
        #endregion
    }
}
