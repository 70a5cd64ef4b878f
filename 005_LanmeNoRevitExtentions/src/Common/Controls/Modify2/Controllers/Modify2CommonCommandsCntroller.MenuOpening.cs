/*
 * Sets up the grid's context menu each time it opens, deciding per item whether it is shown or
 * enabled. The opening handler reads the selected elements and grid columns from the shared
 * _elementBrowser, then calls a chain of helpers that each set one or more menu items from the
 * selection's categories, parameters and owning document. When the selection spans several
 * categories, one fixed group of items is hidden; otherwise each item gets its own check. Last,
 * separators left next to each other are hidden. A helper for placing a menu item after another
 * and the gravity-point click handlers are also included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using Autodesk.Revit.UI.Selection;


using Ac.Mui;

using LanmeNo.Common.Excecutors;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {

        /// <summary>
        /// Places menuItemToAdd directly after menuItemAddAfter in GridContextMenu. If the anchor
        /// item is not in the menu, nothing is added.
        /// </summary>
        protected void AddMenuItemAfterItem(ToolStripMenuItem menuItemToAdd, ToolStripMenuItem menuItemAddAfter)
        {
            if(GridContextMenu.Items.Contains(menuItemAddAfter))
            {
                int indexOfMenuItemAddAfter = GridContextMenu.Items.IndexOf(menuItemAddAfter);

                // Inserts at the next index when the anchor has a successor and appends otherwise.
                // For example, with 5 items and the anchor at index 2 the new item goes to index
                // 3; with the anchor at index 4 it is appended and lands at index 5.
                if((indexOfMenuItemAddAfter + 1) != GridContextMenu.Items.Count)
                {
                    GridContextMenu.Items.Insert(indexOfMenuItemAddAfter + 1, menuItemToAdd);
                }
                else
                {
                    GridContextMenu.Items.Add(menuItemToAdd);
                }
                
            }
        }

        /// <summary>
        /// This method calls when context menu is calling and 
        /// make all the implementations
        /// needed to make before showing context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void cmGrid_Opening(object sender, EventArgs e)
        {
            // Any exception thrown here is swallowed. Items set before the failure keep their new
            // state, later items keep their previous state, and RemoveDoubleSeparators is skipped.
            try
            {
                List<Element> selectedElements = _elementBrowser.GetSelectedElements();
                ElementId catId;
                // catId receives the shared category when the check succeeds; the single-element
                // branch below relies on it to load every element of that category.
                bool elementsAreOfSingleCategory = IsElementsOfSingleCategory(selectedElements, out catId);

                

                List<System.Windows.Forms.DataGridViewColumn> selectedColumns =
                    _elementBrowser.GetSelectedColumns();
                // These helpers run whatever the category result is. The mixed-category branch
                // below can then override miCalculateValue to disabled, so the order of these
                // calls matters.
                SetChangeValueEnable(selectedColumns, selectedElements);
                
                SetCalculateValueEnabled(selectedColumns, selectedElements);
                SetInsertGravityPointMenuItemVisibility(selectedElements);
                SetFlatUniformatAndOmniClassReaderMenuItemVisibility();

                SetUniformatAndOmniClassReaderMenuItemVisibility(selectedElements);

                // With a mixed selection every category-specific command is hidden at once, and
                // value calculation and copying are disabled.
                if(elementsAreOfSingleCategory==false)
                {
                    GuiControlUtils.SetMenuItemVisible(ref menuItemSortMark, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemSetZone, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemCalculateAreas, false);
                    SetRecalculateSharedCoordinatesMenu(false);
                    SetCalculateElevationsMenu(false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemCopyHostElementMark, false);
                    SetSetFramingLocationMarkMenu(false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemSetSwingDirection, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemShowRoomData, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemReplaceWindow, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemReplaceDoor, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemReplaceCurtainWallWithWindow, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemCalculateOrientation, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemWriteHandFlipOrientation, false);

                    GuiControlUtils.SetMenuItemVisible(ref menuItemAllowWallJoinsAtEnd, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemDisallowWallJoinsAtEnd, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemAllowWallJoinsAtEndOnlyIntersections, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemDisallowWallJoinsAtEndOnlyIntersections, false);

                    GuiControlUtils.SetMenuItemVisible(ref menuItemWallJoins, false);

                    GuiControlUtils.SetMenuItemVisible(ref menuItemReplaceType, false);
                    GuiControlUtils.SetMenuItemVisible(ref menuItemChangeType, false);
                    GuiControlUtils.SetMenuItemEnabled(ref _elementBrowser.miCalculateValue, false);
                    GuiControlUtils.SetMenuItemEnabled(ref _elementBrowser.menuItemCopyValue, false);
                }
                else
                {             


                    // In this branch the sort-mark item is only ever shown, never hidden. When
                    // initSortMark is false it keeps whatever state it already had.
                    if (initSortMark && menuItemSortMark != null)
                    {
                        menuItemSortMark.Visible = true;
                    }
                    if (menuItemReplaceType != null)
                    {
                        menuItemReplaceType.Visible = SetReplaceTypeVisible(selectedElements, _uiApp);
                    }

                    if (menuItemChangeType != null)
                    {
                        menuItemChangeType.Visible = SetChangeTypeVisible(selectedElements, _uiApp);
                    }                    

                    // Must run after the replace-type assignment above: when either the door or
                    // the window replacement applies, the generic replace-type item is hidden in
                    // favour of it.
                    if (SetReplaceDoorVisible(selectedElements, _uiApp ) 
                        || SetReplaceWindowVisible(selectedElements, _uiApp ))
                    {
                        if (menuItemReplaceType != null)
                        {
                            menuItemReplaceType.Visible = false;
                        }
                    }                    

                    if (menuItemShowRoomData != null)
                    {
                        menuItemShowRoomData.Visible = LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomsData.SetShowRoomDataMenu
                            (selectedElements, _uiApp);
                    }

                    if (menuItemReplaceWindow != null)
                    {
                        menuItemReplaceWindow.Visible = SetReplaceWindowVisible(selectedElements, _uiApp);
                    }

                    if (menuItemReplaceDoor != null)
                    {
                        menuItemReplaceDoor.Visible = SetReplaceDoorVisible(selectedElements, _uiApp);
                    }

                    if (menuItemReplaceCurtainWallWithWindow != null)
                    {
                        menuItemReplaceCurtainWallWithWindow.Visible = SetReplaceCurtainWallWithWindow(selectedElements, _uiApp);
                    }

                    // From here on, a single selected element stands for its whole category. With
                    // one element selected, the checks below (areas, elevations, host mark,
                    // framing mark, swing direction, hand/flip orientation, orientation, wall
                    // joins) are evaluated over every element of that category in the browser. The
                    // checks above used only the selection.
                    if (selectedElements.Count == 1)
                    {
                        selectedElements = _elementBrowser.GetAllElementsAsElementsForCategory(catId.IntOrLong());
                    }


                    // The set-zone check depends only on the application, not on the selection.
                    if (menuItemSetZone != null)
                    {
                        menuItemSetZone.Visible = SetMenuItemSetZone(_uiApp);
                    }   
                    if (menuItemCalculateAreas != null)
                    {
                        if (LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateAreas.SetCalculateAreasMenu(selectedElements, _uiApp))
                        {
                            menuItemCalculateAreas.Visible = true;
                        }
                        else
                        {
                            menuItemCalculateAreas.Visible = false;
                        }
                    }
                    // A failure in the elevations check is swallowed locally so the remaining
                    // items are still processed. In that case both the elevations and the
                    // shared-coordinates items keep their previous state.
                    try
                    {
                        if (LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateElevations.SetCalculateElevationsMenu(selectedElements, _uiApp))
                        {
                            SetCalculateElevationsMenu(true);
                            SetRecalculateSharedCoordinatesMenu(true);
                        }
                        else
                        {
                            SetCalculateElevationsMenu(false);
                            SetRecalculateSharedCoordinatesMenu(false);
                        }
                    }
                    catch
                    {

                    }

                    if (menuItemCopyHostElementMark != null)
                    {
                        menuItemCopyHostElementMark.Visible = LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.SetCopyHostElementMarkMenu(
                            selectedElements, _uiApp);
                    }

                    if (menuItemSetFramingLocationMark != null)
                    {
                        menuItemSetFramingLocationMark.Visible = LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.SetFramingLocationMark.SetSetFramingLocationMarkMenu
                            (selectedElements, _uiApp);
                    }


                    if (menuItemSetSwingDirection != null)
                    {
                        menuItemSetSwingDirection.Visible = LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.SwingDirection.SetSetSwingDirectionMenu
                            (selectedElements, _uiApp);
                    }


                    SetWriteHandFlipOrientationVisible(selectedElements);
                    
                    if (menuItemCalculateOrientation != null)
                    {
                        menuItemCalculateOrientation.Visible = LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationServices.SetWriteOrientationMenu
                            (selectedElements, _uiApp);
                    }

                    // All wall-join items share one visibility result, computed once from the
                    // elements. The four end-join items are also forced enabled, while the
                    // menuItemWallJoins parent only has its visibility set.
                    try
                    {
                        if (menuItemAllowWallJoinsAtEnd != null || menuItemDisallowWallJoinsAtEnd != null || menuItemAllowWallJoinsAtEndOnlyIntersections != null || menuItemDisallowWallJoinsAtEndOnlyIntersections != null
                    || menuItemWallJoins != null)
                        {
                            bool visible = SetAllowDisallowWallJoinsEndMenu(selectedElements, _uiApp);

                            bool enabled = true;
                            if (menuItemAllowWallJoinsAtEnd != null)
                            {
                                menuItemAllowWallJoinsAtEnd.Visible = visible;
                                menuItemAllowWallJoinsAtEnd.Enabled = enabled;
                            }

                            if (menuItemDisallowWallJoinsAtEnd != null)
                            {
                                menuItemDisallowWallJoinsAtEnd.Visible = visible;
                                menuItemDisallowWallJoinsAtEnd.Enabled = enabled;
                            }

                            if (menuItemAllowWallJoinsAtEndOnlyIntersections != null)
                            {
                                menuItemAllowWallJoinsAtEndOnlyIntersections.Visible = visible;
                                menuItemAllowWallJoinsAtEndOnlyIntersections.Enabled = enabled;
                            }

                            if (menuItemDisallowWallJoinsAtEndOnlyIntersections != null)
                            {
                                menuItemDisallowWallJoinsAtEndOnlyIntersections.Visible = visible;
                                menuItemDisallowWallJoinsAtEndOnlyIntersections.Enabled = enabled;
                            }

                            if (menuItemWallJoins != null)
                            {
                                menuItemWallJoins.Visible = visible;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                // Runs last, because the visibility of every other item must already be settled
                // before separator pairs can be judged.
                RemoveDoubleSeparators();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides a separator when another separator follows it with no available non-separator item
        /// in between. For example, in [separator, hidden item, separator, item] the item at index
        /// 0 is hidden. Any exception is swallowed.
        /// </summary>
        public void RemoveDoubleSeparators()
        {
            try
            {
                // The loop stops one short of the end, so a separator in the final position is
                // never examined as the start of a pair.
                for (int I = 0; I < GridContextMenu.Items.Count - 1; I++)
                {
                    if (GridContextMenu.Items[I] is ToolStripSeparator)
                    {
                        for (int J = I + 1; J < GridContextMenu.Items.Count; J++)
                        {
                            if (!(GridContextMenu.Items[J] is ToolStripSeparator))
                            {
                                // Non-separator items that are not Available are skipped when
                                // looking for a real item between separators. Available reflects
                                // the item's own visibility setting even while the menu is closed,
                                // whereas reading Visible also depends on the parent being
                                // displayed.
                                if (!GridContextMenu.Items[J].Available)
                                {
                                    continue;
                                }

                                break;
                            }

                            // Every separator met before an available item hides the earlier
                            // separator I; the scan continues until an available item or the end
                            // of the menu.
                            if (GridContextMenu.Items[J] is ToolStripSeparator)
                            {                                
                                GridContextMenu.Items[I].Visible = false;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows the hand/flip orientation item only for a non-empty selection in which every
        /// element belongs to the active UI document, has a category and is a FamilyInstance. The
        /// first element that fails the document or category test hides the item at once.
        /// </summary>
        private void SetWriteHandFlipOrientationVisible(List<Element> elements)
        {
            if(menuItemWriteHandFlipOrientation!=null)
            {
                int familyInstanceCount = 0;
                foreach(Element el in elements)
                {
                    if(LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(_uiApp, el.Document)==false)
                    {
                        menuItemWriteHandFlipOrientation.Visible = false;
                        return;                        
                    }
                    if(el.Category==null)
                    {
                        menuItemWriteHandFlipOrientation.Visible = false;
                        return;
                    }

                    if (el is FamilyInstance)
                    {
                        ++familyInstanceCount;
                    }
                }
                // Checks that every element was a family instance. For example, 3 elements of
                // which 2 are family instances give 2 ≠ 3, so the item is hidden; an empty list
                // gives 0 and is hidden as well.
                if(familyInstanceCount==elements.Count && familyInstanceCount!=0)
                {
                    menuItemWriteHandFlipOrientation.Visible = true;
                    return;
                }
                menuItemWriteHandFlipOrientation.Visible = false;
            }
            return;
        }

        /// <summary>
        /// Function checks if CalculateValue menu item should be disabled
        /// </summary>
        /// <param name="selectedColumns">Data grid columns for selected cells</param>
        /// <param name="selectedElements">Selected elements</param>
        private void SetCalculateValueEnabled(List<System.Windows.Forms.DataGridViewColumn> selectedColumns,
            List<Element> selectedElements)
        {
            try
            {
                // This method only disables miCalculateValue; it never sets it enabled. Exceptions
                // are swallowed and leave the item as it was.
                if (_elementBrowser.miCalculateValue != null)
                {
                    // Any selected column that is a grouping field of the browser disables the
                    // calculation.
                    foreach (string fieldName in _elementBrowser.bidBrowser._groupFields)
                    {
                        foreach (System.Windows.Forms.DataGridViewColumn selectedColumn in selectedColumns)
                        {
                            if (fieldName == selectedColumn.Name)
                            {
                                GuiControlUtils.SetMenuItemEnabled(ref _elementBrowser.miCalculateValue, false);
                                return;
                            }
                        }
                    }

                    // Each element is checked against each selected column. A parameter found on
                    // the instance or its type that is read-only or stores an ElementId disables
                    // the item. Columns for which no parameter is found do not block it.
                    foreach (Element selectedElement in selectedElements)
                    {
                        foreach (System.Windows.Forms.DataGridViewColumn selectedColumn in selectedColumns)
                        {
                            bool isType = false;
                            Parameter selectedParameter = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(selectedElement,
                                selectedColumn.Name, ref isType);
                            if (selectedParameter != null
                                && (selectedParameter.IsReadOnly
                                || selectedParameter.StorageType == StorageType.ElementId))
                            {
                                GuiControlUtils.SetMenuItemEnabled(ref _elementBrowser.miCalculateValue, false);
                                return;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Function checks if ChangeValue menu item should be enabled
        /// </summary>
        /// <param name="selectedColumns">Data grid view columns for selected cells</param>
        /// <param name="selectedElements">Selected elements</param>
        public void SetChangeValueEnable(List<System.Windows.Forms.DataGridViewColumn> selectedColumns,                
            List<Element> selectedElements)
        {
            // Declared outside the try so the catch block can disable the same item when any step
            // fails.
            ToolStripMenuItem menuItemChangeValue = null;
            try
            {
                // The item is looked up by name in the browser's grid menu, so renaming it there
                // removes it from these checks.
                menuItemChangeValue = _elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"] as ToolStripMenuItem;
                if (menuItemChangeValue != null)
                {
                    // Value changing works on exactly one column; zero or several selected columns
                    // disable it.
                    if (selectedColumns.Count != 1)
                    {
                        GuiControlUtils.SetMenuItemEnabled(ref menuItemChangeValue, false);
                        return;
                    }

                    string columnName = selectedColumns[0].Name;
                    foreach (string fieldName in _elementBrowser.bidBrowser._groupFields)
                    {
                        if (fieldName == columnName)
                        {
                            GuiControlUtils.SetMenuItemEnabled(ref menuItemChangeValue, false);
                            return;
                        }
                    }

                    // Every selected element must expose a writable parameter for the column. The
                    // first missing or read-only parameter disables the item. With no selected
                    // elements the loop is skipped and the item ends up enabled.
                    foreach (Element selectedElement in selectedElements)
                    {
                        bool isType = false;
                        Parameter selectedParam = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(selectedElement,
                            _elementBrowser.GetSelectedColumns()[0].Name, ref isType);
                        if (selectedParam == null)
                        {
                            GuiControlUtils.SetMenuItemEnabled(ref menuItemChangeValue, false);
                            return;
                        }

                        // Of ElementId parameters, only material references and family-type data
                        // types stay editable; any other ElementId parameter disables the item.
                        if (selectedParam.IsReadOnly)
                        {
                            GuiControlUtils.SetMenuItemEnabled(ref menuItemChangeValue, false);
                            return;
                        }
                        else if (selectedParam.StorageType == StorageType.ElementId
                            && selectedParam.Definition.GetDataType() != SpecTypeId.Reference.Material
                            && LanmeNo.Revit.UnitUtilities.MyUnit.IsFamilyTypeForgeId(selectedParam.Definition.GetDataType())==false)
                        {
                            GuiControlUtils.SetMenuItemEnabled(ref menuItemChangeValue, false);
                            return;
                        }

                    }
                    // Reached only when every element passed all checks.
                    GuiControlUtils.SetMenuItemEnabled(ref menuItemChangeValue, true);
                }
            }
            catch (Exception)
            {
                GuiControlUtils.SetMenuItemEnabled(ref menuItemChangeValue, false);
            }
        }

        /// <summary>
        /// The flat classification items are hidden first and shown again only when at least one
        /// cell is selected, the selection covers exactly one column, and the first selected cell
        /// holds a string and is editable. Both items must exist for anything to change.
        /// </summary>
        private void SetFlatUniformatAndOmniClassReaderMenuItemVisibility()
        {
            try
            {
                if(this.menuItemUniformatClassificationFlat != null 
                    && menuItemOmniClassClassificationFlat != null)
                {
                    this.menuItemUniformatClassificationFlat.Visible = false;
                    this.menuItemOmniClassClassificationFlat.Visible = false;

                    if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0)
                    {

                        List<DataGridViewColumn> selectedDataGridViewColumns = _elementBrowser.bidBrowser.GetSelectedColumns();

                        if(selectedDataGridViewColumns!=null && selectedDataGridViewColumns.Count==1)
                        {
                            // Only the first selected cell is tested; the other selected cells in
                            // the same column are assumed to match it.
                            if (_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ValueType == typeof(string) 
                                && _elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ReadOnly==false)
                            {
                                this.menuItemUniformatClassificationFlat.Visible = true;
                                this.menuItemOmniClassClassificationFlat.Visible = true;
                            }
                        }                        
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sets the classification reader items from the categories of the selected elements, then,
        /// as a separate step, the space-function classification items.
        /// </summary>
        private void SetUniformatAndOmniClassReaderMenuItemVisibility(List<Element> selectedElements)
        {
            try
            {
                if (this.menuItemUniformatClassification != null
                    && this.menuItemOmniClassClassification != null)
                {
                    // Starts visible and is hidden by the first element whose category does not
                    // allow bound parameters. Elements without a category are skipped, and a null
                    // or empty selection hides both items.
                    this.menuItemUniformatClassification.Visible = true;
                    this.menuItemOmniClassClassification.Visible = true;

                    if (selectedElements != null && selectedElements.Count > 0)
                    {
                        
                        foreach (Element selEl in selectedElements)
                        {
                            if (selEl != null && selEl.Category != null
                                && selEl.Category.Id != null)
                            {
                                if(selEl.Category.AllowsBoundParameters==false)
                                {
                                    this.menuItemUniformatClassification.Visible = false;
                                    this.menuItemOmniClassClassification.Visible = false;
                                    break;
                                }
                                
                            }
                        }

                    }
                    else
                    {
                        this.menuItemUniformatClassification.Visible = false;
                        this.menuItemOmniClassClassification.Visible = false;
                    }
                }
            }
            catch
            {
                // A failure hides both classification items rather than leaving them in a partial
                // state.
                this.menuItemUniformatClassification.Visible = false;
                this.menuItemOmniClassClassification.Visible = false;
            }

            // Handled apart from the block above, so this item is set even when the reader items
            // are missing or their check failed.
            if (this.menuItemCCSSpaceFunctionClassification != null)
            {
                try
                {
                    // The three hard-coded category ids that the space-function classification
                    // items accept.
                    HashSet<long> categoryWithoutParams = new HashSet<long>();                    
                    categoryWithoutParams.Add(-2003600);
                                            
                    categoryWithoutParams.Add(-2000160);
                    categoryWithoutParams.Add(-2003200);

                    // Stays true only when every element that has a category allows bound
                    // parameters and belongs to one of the three listed categories. Elements
                    // without a category are ignored, so an empty selection leaves it true.
                    bool visible = true;

                    foreach(Element selEl in selectedElements)
                    {
                        if(selEl!=null && selEl.Category!=null && selEl.Category.Id!=null)
                        {
                            if(selEl.Category.AllowsBoundParameters==false
                                || categoryWithoutParams.Contains(selEl.Category.Id.IntOrLong()) == false)
                            {
                                visible = false;
                                break;
                            }
                        }
                    }

                    // Becomes true for the first element whose category either does not allow
                    // bound parameters or is in the listed set, and which already has the
                    // parameter named by column_CCSSpaceClassCode. It drives the update item,
                    // independently of visible.
                    bool isCunecoUpdate = false;
                    foreach (Element selEl in selectedElements)
                    {
                        if (selEl != null && selEl.Category != null && selEl.Category.Id != null)
                        {
                            if(
                                (selEl.Category.AllowsBoundParameters == false
                                || categoryWithoutParams.Contains(selEl.Category.Id.IntOrLong())==true)
                                && LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter(selEl, 
                                    LanmeNo.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSSpaceClassCode
                                    )!=null
                                )
                            {
                                isCunecoUpdate = true;
                                break;
                            }
                        }
                    }

                    // The space-function item and its companion share one visibility, while the
                    // update item follows isCunecoUpdate. The optional items are null-checked
                    // because they may not exist.
                    this.menuItemCCSSpaceFunctionClassification.Visible = visible;
                    if(this.menuItemCunecoCCSSpaceFunctionClassification != null)
                    {
                        this.menuItemCunecoCCSSpaceFunctionClassification.Visible = visible;
                    }
                    if (this.menuItemCunecoUpdateCCSClassifications != null)
                    {
                        this.menuItemCunecoUpdateCCSClassifications.Visible = isCunecoUpdate;
                    }
                      
                }
                catch
                {
                    // On any failure all three space-function items are hidden.
                    this.menuItemCCSSpaceFunctionClassification.Visible = false;
                    if (this.menuItemCunecoCCSSpaceFunctionClassification != null)
                    {
                        this.menuItemCunecoCCSSpaceFunctionClassification.Visible = false;
                    }
                    if (this.menuItemCunecoUpdateCCSClassifications != null)
                    {
                        this.menuItemCunecoUpdateCCSClassifications.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shows both gravity-point items only when the selection is non-empty and every element
        /// has a category whose id is in the fixed list below.
        /// </summary>
        private void SetInsertGravityPointMenuItemVisibility(List<Element> selectedElements)
        {
            if (menuItemInsertGravityPoints != null 
                && menuItemInsertOneGravityPoint != null)
            {
                this.menuItemInsertGravityPoints.Visible = true;
                this.menuItemInsertOneGravityPoint.Visible = true;
                // The fixed list of seven category ids accepted for gravity-point insertion; it is
                // compared against each element's category id through IntOrLong.
                List<long> allowedCategoriesIDs = new List<long>();
                allowedCategoriesIDs.Add(-2000011);
                allowedCategoriesIDs.Add(-2000035);
                allowedCategoriesIDs.Add(-2000032);
                allowedCategoriesIDs.Add(-2000100);
                allowedCategoriesIDs.Add(-2001300);
                allowedCategoriesIDs.Add(-2001330);
                allowedCategoriesIDs.Add(-2001320);


                if (selectedElements != null && selectedElements.Count > 0)
                {
                    foreach (Element selEl in selectedElements)
                    {
                        if (selEl != null && selEl.Category != null
                            && selEl.Category.Id != null)
                        {
                            // The first element outside the list hides both items and ends the
                            // check.
                            if((allowedCategoriesIDs.Contains(selEl.Category.Id.IntOrLong()))==false)
                            {
                                this.menuItemInsertGravityPoints.Visible = false;
                                this.menuItemInsertOneGravityPoint.Visible = false;
                                return;
                            }                            
                        }
                        else
                        {
                            // An element with no category also hides both items, since its
                            // category cannot be checked against the list.
                            this.menuItemInsertGravityPoints.Visible = false;
                            this.menuItemInsertOneGravityPoint.Visible = false;
                            return;
                        }
                    }
                }
                else
                {
                    this.menuItemInsertGravityPoints.Visible = false;
                    this.menuItemInsertOneGravityPoint.Visible = false;
                }
            }
        }

        /// <summary>
        /// Inserts one gravity point for the selection. The manager is built from the UI
        /// application, a localized title, a true flag and a library location derived from the
        /// active document's display unit system and the browser's library location. Exceptions are
        /// swallowed.
        /// </summary>
        private void menuItemInsertOneGravityPoint_Click(object sender, EventArgs e)
        {
            try
            {
                LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager gravityPointManager =
                    new LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager(this._uiApp,
                    Localization.GetString("menuItemInsertOneGravityPoint"), true,
                    LanmeNo.Revit.Extentions.Utilities.LibraryUtilities.GetLibraryLocation(this._uiApp.ActiveUIDocument.Document.DisplayUnitSystem,
                    this._elementBrowser.BidLibraryLocation, true));

                // Insertion runs only if a suitable generic family is available and the manager
                // retrieves or prompts for the elements; the && stops before prompting when no
                // family is available.
                if (gravityPointManager.CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint()==true
                    && gravityPointManager.RetrieveOrPromptToGetSelectedElements()== true)
                {                    
                    // Document information is gathered before inserting, since the insertion step
                    // follows it in this fixed order.
                    gravityPointManager.FillAllDocumentsInformation();
                    gravityPointManager.InsertGravityPointsByMass();
                }
            }
            catch
            {

            }
        }

        private void menuItemInsertGravityPoint_Click(object sender, EventArgs e)
        {
            // The work is handed to the shared task executor as a lambda that forwards the
            // original sender and arguments to menuItemInsertGravityPoint_ClickTask; the executor
            // decides whether it runs modally or modelessly.
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() => menuItemInsertGravityPoint_ClickTask(sender, e), "");
        }
    }
}
