/*
 * Builds the element browser's grid context menu and handles its CCS space function classification
 * commands. InitalizeMenuCommands takes the browser's context menu, inserts a run of new items at
 * consecutive positions, and wires each item's Click to a handler. Some groups are added only when
 * the flags IncludeInserGravityPointMenu, createClassificationMenu, createClassificationMenuCuneco
 * and initSortMark are set. It then calls AfterInitalizeMenuCommands. The CCS handlers use
 * FormCCSSpaceFunctionClassification in two ways: as a dialog whose chosen row is applied, or
 * without showing it to match selected spatial elements by class code; either way the result goes
 * to CreateSharedParametersForCCSS.
 */
namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;

using LanmeNo.Common.Model;
using LanmeNo.Repository;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.UniformatClasificationReader;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
{
    /// <summary>
    /// Inserts this controller's commands into the shared grid context menu in a fixed order and
    /// binds their Click handlers. It must run before any of the handlers below can fire. Each item
    /// gets a localized caption from Ac.Mui.Localization and the same 203x22 size.
    /// </summary>
    public virtual void InitalizeMenuCommands()
    {
        // Every later insertion, including those done by helper methods such as
        // InitalizeCopyHostElementMark, writes to this field, so it must be assigned first.
        GridContextMenu = _elementBrowser.bidBrowser.GridContextMenu;

        var menuSeparatorIndex = GuiControlUtils.GetFirstMenuSeparatorIndex(GridContextMenu.Items);
        // The counter is pre-incremented before each insert, so the first new item lands at index
        // 2, the next at 3, and so on. Insert pushes existing items down, which keeps the new
        // items together as one block in the order written. An insert index may not exceed the
        // current item count, so the menu must already hold at least two items when this runs.
        int menuItemIndex = 1;

        menuItemChangeType = new ToolStripMenuItem();
        menuItemChangeType.Name = "menuItemChangeType";
        menuItemChangeType.Size = new System.Drawing.Size(203, 22);
        menuItemChangeType.Text = Ac.Mui.Localization.GetString("menuItemChangeType"); // "Change Type";
        menuItemChangeType.Click += new EventHandler(this.menuItemChangeType_Click);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemChangeType);
        this.menuItemReplaceType = new ToolStripMenuItem();
        this.menuItemReplaceType.Name = "menuItemReplaceType";
        this.menuItemReplaceType.Size = new System.Drawing.Size(203, 22);
        this.menuItemReplaceType.Text = Ac.Mui.Localization.GetString("menuItemReplaceElement"); // "&Replace with Similar Type";
        this.menuItemReplaceType.Click += new EventHandler(this.menuItemReplaceType_Click);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemReplaceType);
        this.menuItemReplaceWindow = new ToolStripMenuItem();
        this.menuItemReplaceWindow.Name = "menuItemReplaceWindow";
        this.menuItemReplaceWindow.Size = new System.Drawing.Size(203, 22);
        this.menuItemReplaceWindow.Text = Ac.Mui.Localization.GetString("menuItemReplaceWindow"); // "&Replace Window";
        this.menuItemReplaceWindow.Click += new EventHandler(this.ReplaceWindowClick);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemReplaceWindow);
        this.menuItemReplaceDoor = new ToolStripMenuItem();
        this.menuItemReplaceDoor.Name = "menuItemReplaceDoor";
        this.menuItemReplaceDoor.Size = new System.Drawing.Size(203, 22);
        this.menuItemReplaceDoor.Text = Ac.Mui.Localization.GetString("menuItemReplaceDoor"); // "&Replace Door";
        this.menuItemReplaceDoor.Click += new EventHandler(this.ReplaceDoorClick);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemReplaceDoor);
        this.menuItemWriteHandFlipOrientation = new ToolStripMenuItem();
        this.menuItemWriteHandFlipOrientation.Name = "menuItemWriteHandFlipOrientation";
        this.menuItemWriteHandFlipOrientation.Size = new System.Drawing.Size(203, 22);
        this.menuItemWriteHandFlipOrientation.Text = Ac.Mui.Localization.GetString("menuItemWriteHandFlipOrientation");
        this.menuItemWriteHandFlipOrientation.Click += new EventHandler(this.menuItemWriteHandFlipOrientation_Click);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemWriteHandFlipOrientation);
        this.menuItemCalculateOrientation = new ToolStripMenuItem();
        this.menuItemCalculateOrientation.Name = "menuItemCalculateOrientation";
        this.menuItemCalculateOrientation.Size = new System.Drawing.Size(203, 22);
        this.menuItemCalculateOrientation.Text = Ac.Mui.Localization.GetString("menuItemCalculateOrientation");
        this.menuItemCalculateOrientation.Click += new EventHandler(this.menuItemCalculateOrientation_Click);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemCalculateOrientation);
        this.menuItemSetSwingDirection = new ToolStripMenuItem();
        this.menuItemSetSwingDirection.Name = "menuItemSetSwingDirection";
        this.menuItemSetSwingDirection.Size = new System.Drawing.Size(203, 22);
        this.menuItemSetSwingDirection.Text = Ac.Mui.Localization.GetString("menuItemSetSwingDirection");
        this.menuItemSetSwingDirection.Click += new EventHandler(this.menuItemSetSwingDirection_Click);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemSetSwingDirection);
        // The helper inserts at exactly the index it is given. Incrementing here keeps the shared
        // counter in step, so the next item goes right after it.
        InitalizeCopyHostElementMark(++menuItemIndex);
        this.menuItemCalculateAreas = new ToolStripMenuItem();
        this.menuItemCalculateAreas.Name = "menuItemCalculateAreas";
        this.menuItemCalculateAreas.Size = new System.Drawing.Size(203, 22);
        this.menuItemCalculateAreas.Text = Ac.Mui.Localization.GetString("menuItemCalculateAreas"); // "Calculate Areas";
        this.menuItemCalculateAreas.Click += new EventHandler(this.menuItemCalculateAreas_Click);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemCalculateAreas);
        this.menuItemShowRoomData = new ToolStripMenuItem();
        this.menuItemShowRoomData.Name = "menuItemShowRoomsData";
        this.menuItemShowRoomData.Size = new System.Drawing.Size(203, 22);
        this.menuItemShowRoomData.Text = Ac.Mui.Localization.GetString("menuItemShowRoomsData"); // "Check Room Information";
        // The Show Room Data item gets no Click handler of its own. It only opens a submenu that
        // holds the two variants built next.
        this.menuItemShowRoomDataLessWall = new ToolStripMenuItem();
        this.menuItemShowRoomDataLessWall.Name = "menuItemShowRoomDataLessWall";
        this.menuItemShowRoomDataLessWall.Size = new System.Drawing.Size(203, 22);
        this.menuItemShowRoomDataLessWall.Text = Ac.Mui.Localization.GetString("menuItemShowRoomDataLessWall"); // "Check Room Information Less Wall";
        this.menuItemShowRoomDataLessWall.Click += new EventHandler(this.menuItemShowRoomDataLessWall_Click);
        this.menuItemShowRoomData.DropDownItems.Add(menuItemShowRoomDataLessWall);

        this.menuItemShowRoomsDataByCeilingHeight = new ToolStripMenuItem();
        this.menuItemShowRoomsDataByCeilingHeight.Name = "menuItemShowRoomDataLessWall";
        this.menuItemShowRoomsDataByCeilingHeight.Size = new System.Drawing.Size(203, 22);
        this.menuItemShowRoomsDataByCeilingHeight.Text = Ac.Mui.Localization.GetString("menuItemShowRoomsDataByCeilingHeight"); // "Check Room Information By Ceiling Height";
        this.menuItemShowRoomsDataByCeilingHeight.Click += new EventHandler(this.menuItemShowRoomsDataByCeilingHeight_Click);
        this.menuItemShowRoomData.DropDownItems.Add(menuItemShowRoomsDataByCeilingHeight);

        // The parent is inserted only after both submenu entries have been attached to it.
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemShowRoomData);
        this.menuItemSetZone = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemSetZone.Name = "menuItemSetZone";
        this.menuItemSetZone.Size = new System.Drawing.Size(203, 22);
        this.menuItemSetZone.Text = Ac.Mui.Localization.GetString("menuItemSetZone"); // "Set Zone ...";
        // This click goes to the element browser's own handler, not to this controller.
        this.menuItemSetZone.Click += new EventHandler(_elementBrowser.menuItemSetZone_Click);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemSetZone);
        // Same pattern as the copy-host-mark helper: the helper inserts at the passed index, and
        // the counter moves past it.
        InitalizeSetFramingLocationMarkMenuItem(++menuItemIndex);
        // When this flag is false, neither gravity point item is created here. Every following
        // item then sits two positions higher than it would otherwise.
        if (IncludeInserGravityPointMenu)
        {
            this.menuItemInsertGravityPoints = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInsertGravityPoints.Name = "menuItemInsertGravityPoints";
            this.menuItemInsertGravityPoints.Size = new System.Drawing.Size(203, 22);
            this.menuItemInsertGravityPoints.Text = Ac.Mui.Localization.GetString("menuItemInsertGravityPoints"); // "Insert Gravity Points ...";
            this.menuItemInsertGravityPoints.Click += new EventHandler(this.menuItemInsertGravityPoint_Click);
            GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemInsertGravityPoints);
            this.menuItemInsertOneGravityPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInsertOneGravityPoint.Name = "menuItemInsertOneGravityPoint";
            this.menuItemInsertOneGravityPoint.Size = new System.Drawing.Size(203, 22);
            this.menuItemInsertOneGravityPoint.Text = Ac.Mui.Localization.GetString("menuItemInsertOneGravityPoint"); // "Insert One Gravity Point ...";
            this.menuItemInsertOneGravityPoint.Click += new EventHandler(this.menuItemInsertOneGravityPoint_Click);
            GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemInsertOneGravityPoint);
        }
        // Adds the Uniformat and OmniClass items, each in a flat and a non-flat form. The three
        // CCS items below are nested inside this block, so they appear only when both this flag
        // and createClassificationMenuCuneco are true.
        if (createClassificationMenu)
        {
            this.menuItemUniformatClassificationFlat = new ToolStripMenuItem();
            this.menuItemUniformatClassificationFlat.Name = "menuItemUniformatClassificationFlat";
            this.menuItemUniformatClassificationFlat.Size = new System.Drawing.Size(203, 22);
            this.menuItemUniformatClassificationFlat.Text = Ac.Mui.Localization.GetString("menuItemUniformatClassificationFlat");
            this.menuItemUniformatClassificationFlat.Click += new EventHandler(this.menuItemUniformatClassificationFlat_Click);
            GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemUniformatClassificationFlat);
            this.menuItemUniformatClassification = new ToolStripMenuItem();
            this.menuItemUniformatClassification.Name = "menuItemUniformatClassification";
            this.menuItemUniformatClassification.Size = new System.Drawing.Size(203, 22);
            this.menuItemUniformatClassification.Text = Ac.Mui.Localization.GetString("menuItemUniformatClassification");
            this.menuItemUniformatClassification.Click += new EventHandler(this.menuItemUniformatClassification_Click);
            GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemUniformatClassification);

            this.menuItemOmniClassClassificationFlat = new ToolStripMenuItem();
            this.menuItemOmniClassClassificationFlat.Name = "menuItemOmniClassClassificationFlat";
            this.menuItemOmniClassClassificationFlat.Size = new System.Drawing.Size(203, 22);
            this.menuItemOmniClassClassificationFlat.Text = Ac.Mui.Localization.GetString("menuItemOmniClassClassificationFlat");
            this.menuItemOmniClassClassificationFlat.Click += new EventHandler(this.menuItemOmniClassClassificationFlat_Click);
            GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemOmniClassClassificationFlat);
            this.menuItemOmniClassClassification = new ToolStripMenuItem();
            this.menuItemOmniClassClassification.Name = "menuItemOmniClassClassification";
            this.menuItemOmniClassClassification.Size = new System.Drawing.Size(203, 22);
            this.menuItemOmniClassClassification.Text = Ac.Mui.Localization.GetString("menuItemOmniClassClassification");
            this.menuItemOmniClassClassification.Click += new EventHandler(this.menuItemOmniClassClassification_Click);
            GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemOmniClassClassification);


            if (createClassificationMenuCuneco)
            {
                this.menuItemCCSSpaceFunctionClassification = new ToolStripMenuItem();
                this.menuItemCCSSpaceFunctionClassification.Name = "menuItemCCSSpaceFunctionClassification";
                this.menuItemCCSSpaceFunctionClassification.Size = new System.Drawing.Size(203, 22);
                this.menuItemCCSSpaceFunctionClassification.Text = Ac.Mui.Localization.GetString("menuItemCCSSpaceFunctionClassification");
                this.menuItemCCSSpaceFunctionClassification.Click += new EventHandler(this.menuItemCCSSpaceFunctionClassification_Click);
                GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemCCSSpaceFunctionClassification);
                this.menuItemCunecoCCSSpaceFunctionClassification = new ToolStripMenuItem();
                this.menuItemCunecoCCSSpaceFunctionClassification.Name = "menuItemCunecoCCSSpaceFunctionClassification";
                this.menuItemCunecoCCSSpaceFunctionClassification.Size = new System.Drawing.Size(203, 22);
                this.menuItemCunecoCCSSpaceFunctionClassification.Text = Ac.Mui.Localization.GetString("menuItemCunecoCCSSpaceFunctionClassification");
                this.menuItemCunecoCCSSpaceFunctionClassification.Click += new EventHandler(this.menuItemCunecoCCSSpaceFunctionClassification_Click);
                GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemCunecoCCSSpaceFunctionClassification);

                // The update command fills in CCS classification parameters for the current
                // selection without showing a dialog. See
                // menuItemCunecoUpdateCCSClassifications_Click.
                this.menuItemCunecoUpdateCCSClassifications = new ToolStripMenuItem();
                this.menuItemCunecoUpdateCCSClassifications.Name = "menuItemCunecoUpdateCCSClassifications";
                this.menuItemCunecoUpdateCCSClassifications.Size = new System.Drawing.Size(203, 22);
                this.menuItemCunecoUpdateCCSClassifications.Text = Ac.Mui.Localization.GetString("menuItemCunecoUpdateCCSClassifications");
                this.menuItemCunecoUpdateCCSClassifications.Click += new EventHandler(this.menuItemCunecoUpdateCCSClassifications_Click);
                GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemCunecoUpdateCCSClassifications);
            }
        }

        this.menuItemReplaceCurtainWallWithWindow = new ToolStripMenuItem();
        this.menuItemReplaceCurtainWallWithWindow.Name = "menuItemReplaceCurtainWallWithWindow";
        this.menuItemReplaceCurtainWallWithWindow.Size = new System.Drawing.Size(203, 22);
        this.menuItemReplaceCurtainWallWithWindow.Text = Ac.Mui.Localization.GetString("menuItemReplaceCurtainWallWithWindow");
        this.menuItemReplaceCurtainWallWithWindow.Click += new EventHandler(this.ReplaceCurtainWallClick);
        GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemReplaceCurtainWallWithWindow);

        // A separator closes the block of commands inserted above. The items after it go below the
        // separator, still through the same counter.
        var toolStripSeparand1 = new System.Windows.Forms.ToolStripSeparator { Size = new System.Drawing.Size(203, 6), Name = "menuItemSeparator" };
        GridContextMenu.Items.Insert(++menuItemIndex, toolStripSeparand1);

        // The sort mark item is optional. Its caption comes from the sort mark form's tab page
        // resource, not from a menuItem key.
        if (initSortMark)
        {
            this.menuItemSortMark = new ToolStripMenuItem();
            this.menuItemSortMark.Name = "menuItemSortMark";
            this.menuItemSortMark.Size = new System.Drawing.Size(203, 22);
            this.menuItemSortMark.Text = Ac.Mui.Localization.GetString("FormSortMark_TabPageSortMark");
            this.menuItemSortMark.Click += new EventHandler(this.menuItemSortMark_Click);
            GridContextMenu.Items.Insert(++menuItemIndex, this.menuItemSortMark);
        }
        // Both helpers take the next two positions in the same way as the copy-host-mark helper.
        InitalizeCalculateElevationsMenuItem(++menuItemIndex);
        InitalizeCalculateCoordinatesMenuItem(++menuItemIndex);
        // These two calls place their items after a given item instead of at a counted index. That
        // keeps them below the coordinates item whichever optional groups were added above.
        AddCopyValueItemAfterItem(menuItemCalculateCoordinates);
        AddCalculateValueItemAfterItem(_elementBrowser.menuItemCopyValue);

        // The hook runs last, once every item above has been inserted and wired.
        AfterInitalizeMenuCommands();
    }

    /// <summary>
    /// Creates the copy host element mark item, inserts it at itemIndex in GridContextMenu, wires
    /// its Click handler, and returns it. GridContextMenu must already be set when this is called.
    /// </summary>
    protected ToolStripMenuItem InitalizeCopyHostElementMark(int itemIndex)
    {
        this.menuItemCopyHostElementMark = new ToolStripMenuItem();
        this.menuItemCopyHostElementMark.Name = "menuItemCopyHostElementMark";
        this.menuItemCopyHostElementMark.Size = new System.Drawing.Size(203, 22);
        this.menuItemCopyHostElementMark.Text = Ac.Mui.Localization.GetString("menuItemCopyHostElementMark");
        this.menuItemCopyHostElementMark.Click += new EventHandler(this.menuItemCopyHostElementMark_Click);
        GridContextMenu.Items.Insert(itemIndex, this.menuItemCopyHostElementMark);

        return this.menuItemCopyHostElementMark;
    }

    /// <summary>
    /// Fills CCS classification data for the selected elements without showing the form. It loads
    /// the classification entries, turns them into a DataTable, looks up each selected spatial
    /// element by its CCS class code, and sends every element that has a matching row to
    /// CreateSharedParametersForCCSS.
    /// </summary>
    private void menuItemCunecoUpdateCCSClassifications_Click(object sender, EventArgs e)
    {
        List<Autodesk.Revit.DB.Element> selectedElements = _elementBrowser.GetSelectedElements();
        // With a null selection the handler does nothing. An empty list gets through but produces
        // no matches, so no parameters are created.
        if (selectedElements != null)
        {
            // The form is built only as a data source here. It is never shown, and the using
            // declaration disposes it when the handler returns.
            using var formCCSSpaceFunctionClassification = new FormCCSSpaceFunctionClassification(_uiApp, _elementBrowser.BidLibraryLocation, GlobalParameters.File_CCSSpaceFunctionClassification);
            // The browser part of the form is turned off before the entries are loaded through
            // RetrieveDataFromWeb.
            formCCSSpaceFunctionClassification.InitBidBrowser = false;
            formCCSSpaceFunctionClassification.RetrieveDataFromWeb();

            // If loading yields no entries, whether null or empty, the handler stops here and
            // changes nothing.
            if (formCCSSpaceFunctionClassification.UniformatEntries != null && formCCSSpaceFunctionClassification.UniformatEntries.Count>0)
            {
                // The table must hold a column named after
                // GlobalParameters.column_CCSSpaceClassCode, because the filter below selects on
                // that column.
                DataTable dataTableFunctionClassification = formCCSSpaceFunctionClassification.FormDataTableFromEntries(formCCSSpaceFunctionClassification.UniformatEntries);
                List<ElementDataRow> elementDataRows = new List<ElementDataRow>(); 

                foreach (Element element in selectedElements)
                {
                    // Elements that are not SpatialElement, and any null entries in the selection,
                    // are skipped.
                    if (element != null && element is SpatialElement)
                    {
                        var spatialElement = element as SpatialElement;
                        var parameterClassCode = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter(spatialElement, GlobalParameters.column_CCSSpaceClassCode);
                        // A code is used only if the parameter exists, is stored as a string, has
                        // a value, and is not blank after trimming. The trim is applied again when
                        // the filter is built, so surrounding spaces never take part in the match.
                        if (parameterClassCode != null && parameterClassCode.StorageType == Autodesk.Revit.DB.StorageType.String && parameterClassCode.HasValue &&
                            !string.IsNullOrEmpty(parameterClassCode.AsString().Trim()))
                        {
                            
                            // Single quotes in the code are doubled, as DataTable expression
                            // syntax requires inside a quoted literal. For example, a parameter
                            // value of " A'1 " becomes the filter [<code column>] = 'A''1'.
                            string filterExpression = $"[{GlobalParameters.column_CCSSpaceClassCode}] = '{parameterClassCode.AsString().Trim().Replace("'", "''")}'";
                            var selectedRow = dataTableFunctionClassification.Select(filterExpression);
                            // Only the first matching row is used. If the table holds several rows
                            // with the same code, the rest are ignored.
                            if (selectedRow != null && selectedRow.Count() > 0)
                            {
                                // Each ElementDataRow pairs the element with its matched
                                // classification row, so the parameter step receives both
                                // together.
                                elementDataRows.Add(new ElementDataRow(element, selectedRow[0]));
                            }
                        }
                    }
                }
                // Shared parameters are created only when at least one element matched. A
                // selection with no matches leaves the model as it was.
                if (elementDataRows != null && elementDataRows.Count > 0)
                {
                    this.CreateSharedParametersForCCSS(elementDataRows);
                }
            }
        }
    }

    /// <summary>
    /// Opens the classification dialog with FromWeb set to true.
    /// </summary>
    private void menuItemCunecoCCSSpaceFunctionClassification_Click(object sender, EventArgs e)
    {
        InvokeCCSSpaceFunctionClassification(true);
    }

    /// <summary>
    /// Opens the same dialog with FromWeb set to false. Both paths then apply the row the user
    /// chose in the same way.
    /// </summary>
    private void menuItemCCSSpaceFunctionClassification_Click(object sender, EventArgs e)
    {
        InvokeCCSSpaceFunctionClassification(false);

    }

    /// <summary>
    /// Shows FormCCSSpaceFunctionClassification modally, with fromWeb passed to its FromWeb
    /// property. It applies the result only if the dialog returns OK and a row was selected.
    /// Cancelling, or pressing OK with nothing selected, changes nothing, and the form is disposed
    /// on exit either way.
    /// </summary>
    private void InvokeCCSSpaceFunctionClassification(bool fromWeb)
    {
        using var formCCSSpaceFunctionClassification = new FormCCSSpaceFunctionClassification(_uiApp, _elementBrowser.BidLibraryLocation, GlobalParameters.File_CCSSpaceFunctionClassification);
        formCCSSpaceFunctionClassification.FromWeb = fromWeb;
        if (formCCSSpaceFunctionClassification.ShowDialog() == System.Windows.Forms.DialogResult.OK && formCCSSpaceFunctionClassification.selectedRow != null)
        {
            // This passes one selected row, while the update handler above passes a list of
            // element and row pairs.
            this.CreateSharedParametersForCCSS(formCCSSpaceFunctionClassification.selectedRow);
        }
    }
}
