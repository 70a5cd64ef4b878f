/*
 * Context-menu actions and menu-state checks for a grid of Revit elements held in
 * `_elementBrowser`, all sharing the controller's `_uiApp`, `_document` and that browser. The Set…
 * predicates and `CheckForTypeParameters` take the current selection and decide whether an item
 * can be offered. Most of them return false as soon as one element fails a test, or lies outside
 * the active UI document. The action handlers read the selection from the browser, change the
 * model, then refresh the grid. The area and sort-mark handlers run inside
 * `StartTransactionForModeless`, always paired with `CommitModelessTransaction` in a finally
 * block.
 */
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using LanmeNo.ElementUtils;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Keys = System.Windows.Forms.Keys;
using MessageBox = System.Windows.Forms.MessageBox;
using Document = Autodesk.Revit.DB.Document;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using Autodesk.Revit.UI.Events;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Global;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Preload;

using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2

    {
        /// <summary>
        /// Places one instance of a user-chosen non-hosted family symbol of category id -2000151 at
        /// a point computed for each selected element. When an element comes from a linked model,
        /// its point is mapped through that link's transform. The user is asked to retry if the
        /// chosen item is not a family symbol. Per-element failures are collected and shown
        /// together at the end.
        /// </summary>
        private void menuItemInsertGravityPoint_ClickTask(object sender, EventArgs e)
        {
            try
            {
                // Builds the category id from its raw value, so the collector below returns only
                // element types of that category.
                ElementId generic = ElementIdWrapper.Create(-2000151L);
                HashSet<ElementId> validFamilies = new HashSet<ElementId>();
                FilteredElementCollector ctid = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(generic).WhereElementIsElementType();
                foreach (Element el in ctid.ToElements())
                {
                    if (el is FamilySymbol)
                    {
                        FamilySymbol fs = (FamilySymbol)el;
                        // Only symbols whose hosting behavior is `None` are offered, because the
                        // instances are created from a bare point with no host face or wall.
                        if (LanmeNo.ElementUtils.HostUtils.GetFamilyHostingBehavior(fs) == FamilyHostingBehavior.None)
                            validFamilies.Add(fs.Id);
                    }
                }
                // With no usable symbol in the document, nothing can be placed, so the command
                // tells the user and ends before asking for anything else.
                if (validFamilies == null || (validFamilies != null && validFamilies.Count == 0))
                {
                    MessageBox.Show(Localization.GetString("messageNoPointBasedGenericSymbols"),
                        Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Information); return;
                }

                // `selCount` keeps the size of the original selection, so the final message
                // reports placed instances against selected elements, for example "3 of 5" when
                // two points failed.
                List<Element> selectedElements = _elementBrowser.GetSelectedElements();
                int selCount = selectedElements.Count;
                int insCount = 0;
                string exception = string.Empty;
                // Returns one point per element it could handle; problems are appended to
                // `exception` through the ref, and the same string later collects insertion
                // errors.
                Dictionary<Element, XYZ> ElementCenter = GravityPointManager.GetLocationPointForGravityCenter(selectedElements, ref exception);

                if (ElementCenter != null && ElementCenter.Count > 0)
                {
                    FamilySymbol selectedFamilySymbol = null;

                    #region Browser
                    // The browser is set up once, outside the retry loop, so each retry shows the
                    // same configured dialog limited to `validFamilies`.
                    LanmeNo.Revit.Extentions.Forms.CategoryBrowserForm catBrow = new LanmeNo.Revit.Extentions.Forms.CategoryBrowserForm(null);

                    catBrow.ShowKeepOldDimensionsCheckBox(false);

                    catBrow.buttonEditFamilySetVisible(false);
                    catBrow.buttonCloseVisible(true);
                    catBrow.buttonOkVisible(true);

                    catBrow.InitializeForSpecifiedFamilies(_uiApp, validFamilies, null);
                    catBrow.Text = Localization.GetString("menuItemInsertGravityPoint");
                    #endregion

                    // Leaves the loop when the dialog is cancelled, after a successful insertion
                    // pass, or when the chosen id yields no element. It repeats only when the
                    // chosen element is not a `FamilySymbol` and the user confirms the retry
                    // prompt.
                    while (true)
                    {
                        if (catBrow.ShowDialog() == DialogResult.OK && catBrow.SelectedElementId != null)
                        {
                            #region Insert Points

                            // Holds the linked documents of the current document plus the host
                            // itself, used to work out which model each selected element came
                            // from.
                            List<DocumentInfo> dil = new List<DocumentInfo>();

                            // Failing to read link information is ignored, so points are then
                            // placed as if every element belonged to the host.
                            try
                            {
                                List<Element> docs = DocumentUtils.GetLinkedDocumentsInstances(_document);
                                dil = DocumentInfo.GetLinkedDocumentsInformation(_document, DocumentUtils.GetLinkedDocumentsFromLinkElements(docs, _document));
                            }
                            catch { }

                            if (dil == null) { dil = new List<DocumentInfo>(); }

                            // The host entry has a null link instance; entries like this are
                            // skipped in the loop below, so only real links produce transformed
                            // points.
                            dil.Add(new DocumentInfo(_document, null));

                            #region Mesage 4 selected element
                            Element selEl = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, catBrow.SelectedElementId);
                            #endregion

                            if (selEl != null)
                            {
                                // A non-symbol selection falls through past the insertion region
                                // to the retry prompt below.
                                selectedFamilySymbol = selEl as FamilySymbol;

                                if (selectedFamilySymbol != null)
                                {
                                    #region Insert elements

                                    foreach (KeyValuePair<Element, XYZ> pair in ElementCenter)
                                    {
                                        // An element is skipped silently when its key or point is
                                        // null, so it is neither counted nor reported.
                                        if (pair.Key != null && pair.Value != null)
                                        {
                                            try
                                            {
                                                XYZ copyPoint = pair.Value;
                                                // Picks the `DocumentInfo` entries that relate to
                                                // this element; an empty result means it is treated
                                                // as a host element placed at its own point.
                                                List<DocumentInfo> docAndTrans = DocumentInfo.GetLinkedDocumentEPP(dil, pair.Key);
                                                FamilyInstance fi = null;

                                                if (docAndTrans != null && docAndTrans.Count > 0)
                                                {
                                                    foreach (DocumentInfo doc in docAndTrans)
                                                    {
                                                        if (doc != null && doc.LinkDocInst != null)
                                                        {
                                                            try
                                                            {
                                                                // The link instance transform maps the point from
                                                                // link coordinates into host coordinates. For
                                                                // example, a link moved by 10 feet in X turns
                                                                // (2,0,0) into (12,0,0).
                                                                Transform trans = doc.LinkDocInst.GetTransform();
                                                                copyPoint = trans.OfPoint(pair.Value);
                                                                // Each matching link entry creates its own instance
                                                                // and overwrites `fi`, so the count below rises by
                                                                // at most one per element.
                                                                fi = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.
                                                                    NewFamilyInstance(_uiApp.ActiveUIDocument.Document, copyPoint, selectedFamilySymbol, pair.Key, StructuralType.NonStructural);
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                }
                                                else
                                                    fi = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.
                                                        NewFamilyInstance(_uiApp.ActiveUIDocument.Document, copyPoint, selectedFamilySymbol, pair.Key, StructuralType.NonStructural);

                                                // Only a returned instance counts as inserted; a
                                                // failure inside the link loop is swallowed and
                                                // leaves `fi` null.
                                                if (fi != null)
                                                    insCount++;
                                            }
                                            catch (Exception xe) { exception += " - " + string.Format(Localization.GetString("messageErrorWhileInsertingGravityCenter"), pair.Key.Id.IntOrLong().ToString(), pair.Key.Name, xe.Message) + ";\n"; }
                                        }
                                    }
                                    // Shows inserted against selected counts, then breaks out of
                                    // the retry loop so the regenerate step runs.
                                    MessageBox.Show(string.Format(Localization.GetString("messageInsertedGravityPoints"), insCount, selCount), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                                    #endregion
                                }
                            }
                            else break;
                            #endregion
                        }
                        else break;

                        // Reached only when the chosen element is not a family symbol. OK reopens
                        // the browser; Cancel returns at once and skips the regenerate and error
                        // report.
                        if (MessageBox.Show(Localization.GetString("messageFamilySymbolWasNotRetrieved"), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK) { return; }
                    }
                }
                // Regenerating and refreshing makes the new instances visible in the active view;
                // failures here do not stop the error report.
                try
                {
                    _uiApp.ActiveUIDocument.Document.Regenerate();
                    _uiApp.ActiveUIDocument.RefreshActiveView();
                }
                catch { }

                if (!string.IsNullOrEmpty(exception))
                    MessageBox.Show(exception, Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exx) { MessageBox.Show(exx.Message, LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error); }

        }

        /// <summary>
        /// Gates the sort-mark menu. It is false if any element is outside the active UI document
        /// or has the category id held in `sleeves`, and also when reading an element throws, for
        /// instance when its `Category` is null. An empty list gives true.
        /// </summary>
        private static bool SetSortMarkMenuVisible(List<Element> elements, UIApplication uiApp)
        {
            long sleeves = -2000220;
            foreach (Element e in elements)
            {
                try
                {
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, e.Document))
                        return false;

                    #region Sleeves ids
                    if (e.Category.Id.IntOrLong() == sleeves)
                        return false;
                    #endregion
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only when every selected cell is in one column and each cell maps to an editable
        /// type-level parameter. Such a cell's column is missing from the row's
        /// `ZALTEZAElementHIDParameters` set, or the element is read-only. The grid column itself
        /// is not read-only, and the element's type has a parameter with the column's name that is
        /// not read-only.
        /// </summary>
        private bool CheckForTypeParameters(UIApplication uiApp)
        {
            if (LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameColumn(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
            {
                foreach (DataGridViewCell cell in _elementBrowser.bidBrowser.dataGridView.SelectedCells)
                {
                    // Each row carries its own set of parameter names and its `ElementInfoCS` in
                    // hidden cells; both casts throw if those columns hold other types.
                    HashSet<string> HIDParameters = (HashSet<string>)_elementBrowser.bidBrowser.dataGridView.Rows[cell.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
                    ElementInfoCS ceir = (ElementInfoCS)_elementBrowser.bidBrowser.dataGridView.Rows[cell.RowIndex].Cells["ZALTEZAElementHid"].Value;

                    if (!DocumentUtils.IsActiveUIDocument(uiApp, ceir.Element.Document)) { return false; }

                    // A column listed in the row's `HIDParameters` on an editable element goes to
                    // the else branch, which returns false, so such cells are never treated as
                    // type parameters.
                    if (!HIDParameters.Contains(_elementBrowser.bidBrowser.dataGridView.Columns[cell.ColumnIndex].Name) || ceir.ReadOnly)
                    {
                        if (!_elementBrowser.bidBrowser.dataGridView.Columns[cell.ColumnIndex].ReadOnly)
                        {
                            // An element without a type is let through with `continue`. An element
                            // with a type must have a matching writable parameter, otherwise the
                            // method returns false.
                            Element elementType = LanmeNo.ElementUtils.ElementInfoUtils.GetObjectTypeAsElement(ceir.Element, null);
                            if (elementType != null)
                            {
                                Autodesk.Revit.DB.Parameter param = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter(elementType, cell.OwningColumn.Name);

                                if (param != null)
                                {
                                    if (!param.IsReadOnly)
                                        continue;
                                }
                                return false;
                            }
                            continue;
                        }
                        return false;
                    }
                    else return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores elements without a category. On true, `singleCategoryId` is the shared category,
        /// or null when the list is empty or no element has one. For example, walls with ids in
        /// category -2000011 plus a null-category element give true with that id, and adding a door
        /// gives false.
        /// </summary>
        public bool IsElementsOfSingleCategory(List<Element> elements, out ElementId singleCategoryId)
        {
            singleCategoryId = null;

            foreach (Element e in elements)
            {
                if (e.Category != null)
                {
                    if (singleCategoryId == null)
                        singleCategoryId = e.Category.Id;
                    else
                    {
                        if (singleCategoryId.IntOrLong() != e.Category.Id.IntOrLong())
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when every element is a `FamilyInstance` in the active document that reports
        /// `CanHaveTypeAssigned`. One failing element gives false, and an empty list gives true.
        /// </summary>
        private bool SetReplaceTypeVisible(List<Element> selectedElements, UIApplication uiApp)
        {
            #region Control type assignment
            foreach (Element el in selectedElements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, el.Document))
                    return false;

                if (el is FamilyInstance)
                {
                    if ((el as FamilyInstance).CanHaveTypeAssigned())
                        continue;
                    else
                        return false;
                }
                else
                    return false;
            }
            return true;
            #endregion
        }

        /// <summary>
        /// Like `SetReplaceTypeVisible`, but every instance must also come from the same family.
        /// `catId` holds the first instance's family id, with -1 meaning none seen yet. Instances
        /// of families 100, 100 give true; 100 then 200 give false.
        /// </summary>
        private bool SetChangeTypeVisible(List<Element> selectedElements, UIApplication uiApp)
        {
            long catId = -1;
            foreach (Element el in selectedElements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, el.Document))
                    return false;

                if (el is FamilyInstance)
                {
                    FamilyInstance fiEl = el as FamilyInstance;

                    if (!fiEl.CanHaveTypeAssigned())
                        return false;

                    #region At least one object should form family
                    if (catId == -1)
                    {
                        catId = fiEl.Symbol.Family.Id.IntOrLong();
                        continue;
                    }
                    else
                    {
                        if (catId == fiEl.Symbol.Family.Id.IntOrLong())
                            continue;
                        else
                            return false;
                    }
                    #endregion
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Decided by the first element alone: a non-wall gives false, a wall with joins allowed at
        /// both ends gives false, and a wall with either end disallowed gives true. An empty list
        /// gives false.
        /// </summary>
        private bool SetAllowWallJoinsEndEnabled(List<Element> elements, UIApplication uiApp)
        {
            Wall currentWall = null;

            foreach (Element el in elements)
            {
                if (el is Wall)
                {
                    currentWall = el as Wall;

                    if (currentWall == null)
                        continue;

                    // Ends 0 and 1 are the wall's start and end; the names reflect that the check
                    // asks whether another wall may join there.
                    bool secondWallJoinsAtStart = WallUtils.IsWallJoinAllowedAtEnd(currentWall, 0);
                    bool secondWallJoinsAtEnd = WallUtils.IsWallJoinAllowedAtEnd(currentWall, 1);

                    if (secondWallJoinsAtStart && secondWallJoinsAtEnd)
                        return false;

                    else if (!secondWallJoinsAtStart)
                        return true;
                    else
                        return true;
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Also decided by the first element alone: a wall with at least one end allowing joins
        /// gives true, a wall disallowing both gives false, and a non-wall or an empty list gives
        /// false.
        /// </summary>
        private bool SetDisallowWallJoinsEndEnabled(List<Element> elements, UIApplication uiApp)
        {
            Wall currentWall = null;

            foreach (Element el in elements)
            {
                if (el is Wall)
                {
                    currentWall = el as Wall;

                    if (currentWall == null)
                        continue;

                    bool secondWallJoinsAtStart = WallUtils.IsWallJoinAllowedAtEnd(currentWall, 0);
                    bool secondWallJoinsAtEnd = WallUtils.IsWallJoinAllowedAtEnd(currentWall, 1);

                    if (secondWallJoinsAtStart && secondWallJoinsAtEnd)
                        return true;

                    else if (!secondWallJoinsAtStart && !secondWallJoinsAtEnd)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// True only for a non-empty selection in which every element is in the active document and
        /// has the walls category. Any element without a category gives false.
        /// </summary>
        private bool SetAllowDisallowWallJoinsEndMenu(List<Element> elements, UIApplication uiApp)
        {
            int count = 0;

            foreach (Element el in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, el.Document))
                    return false;

                if (el.Category == null)
                    return false;
                else if (el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Walls)
                    count++;
            }

            // The count must equal the list size because non-wall elements are skipped rather than
            // rejected in the loop; `count != 0` keeps an empty selection from passing.
            if ((count == elements.Count) && count != 0)
                return true;

            return false;
        }

        /// <summary>
        /// True when every element is a wall in the active document whose type kind is `Curtain`.
        /// Any other element gives false, and an empty selection gives true.
        /// </summary>
        private bool SetReplaceCurtainWallWithWindow(List<Element> selectedElements, UIApplication uiApp)
        {
            foreach (Element e in selectedElements)
            {
                if(!DocumentUtils.IsActiveUIDocument(uiApp, e.Document))
                    return false;

                Wall w = e as Wall;
                if (w != null)
                {
                    if (w.WallType.Kind == WallKind.Curtain)
                        continue;
                    else
                        return false;
                }
                else
                    return false;

            }
            return true;
        }

        public void menuItemShowRoomDataLessWall_Click(object sender, EventArgs e)
        {
            ShowRoomsData(WallCalculationMetod.LessWall);
        }

        public void menuItemShowRoomsDataByCeilingHeight_Click(object sender, EventArgs e)
        {
            ShowRoomsData(WallCalculationMetod.CeilingHeight);
        }

        /// <summary>
        /// Builds a selection table, lets `RoomWalls.GetRoomsWalls` fill `WallCurvesDataSet` with a
        /// `RoomCurves` table for the chosen wall calculation method, and shows that table in
        /// `FormShowRoomsData`. A false result from `GetRoomsWalls` ends the command without a
        /// form.
        /// </summary>
        private void ShowRoomsData(WallCalculationMetod oWallCalculationMetod)
        {
            DataTable selectionIds = GetSelectionIds();
            System.Data.DataSet WallCurvesDataSet = new System.Data.DataSet();

            if (selectionIds != null)
            {
                if (!RoomWalls.GetRoomsWalls(_uiApp, ref WallCurvesDataSet, ref selectionIds, oWallCalculationMetod, false, true, null, true))
                    return;

                // `MultipleSegmentDataCompact` is passed as-is to the form; its meaning is decided
                // inside the form.
                FormShowRoomsData form = new FormShowRoomsData(WallCurvesDataSet.Tables["RoomCurves"], selectionIds, _uiApp, "MultipleSegmentDataCompact");
                // The form is told to open its own transaction only when the browser's form is not
                // shown modally.
                form.initTransaction4Modless = !_elementBrowser.FindForm().Modal;
                form.ShowDialog();
                form.Dispose();
            }
            // Removes the `RoomCurves` table once the form is closed.
            if (WallCurvesDataSet.Tables.Contains("RoomCurves"))
                WallCurvesDataSet.Tables.Remove("RoomCurves");
        }

        /// <summary>
        /// Returns null for a null or empty selection, which callers such as `ShowRoomsData` use to
        /// skip their work. The `Id` column is added without a type, so it defaults to string and
        /// each id is stored as text. The `ElementObject` column keeps the element itself.
        /// </summary>
        internal DataTable GetSelectionIds()
        {
            List<Element> selectedElements = _elementBrowser.GetSelectedElements();

            if (null == selectedElements)
                return null;

            if (selectedElements.Count <= 0)
                return null;

            DataTable table = new DataTable("Selection");
            table.Columns.Add("Id");
            table.Columns.Add("ElementObject", typeof(Element));

            #region Fill table
            foreach (Element el in selectedElements)
            {
                table.Rows.Add(el.Id.IntOrLong(), el);
            }
            #endregion

            return table;
        }

        /// <summary>
        /// Gates the set-zone menu: true only when every element behind the selected rows or cells
        /// has category id -2003600. It is false as soon as one element is outside the active
        /// document, and false if reading any cell throws.
        /// </summary>
        private bool SetMenuItemSetZone(UIApplication uiApp)
        {
            bool vis = true;
            try
            {
                // A single row, a single cell, or cells all on one row are checked cell by cell,
                // since those cells all name one or few elements.
                if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count == 1 || _elementBrowser.bidBrowser.dataGridView.SelectedCells.Count == 1 || LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    foreach (DataGridViewCell cell in _elementBrowser.bidBrowser.dataGridView.SelectedCells)
                    {
                        DataGridViewRow row = cell.OwningRow;
                        if (!DocumentUtils.IsActiveUIDocument(uiApp, ((ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value).Element.Document))
                            return false;

                        if (((ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value).Element.Category.Id.IntOrLong() != -2003600)
                            vis = false;
                    }
                }
                else if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count > 1 || !LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    // For wider selections both the selected rows and the selected cells are
                    // checked, because a grid selection may contain whole rows, loose cells, or
                    // both.
                    foreach (DataGridViewRow row in _elementBrowser.bidBrowser.dataGridView.SelectedRows)
                    {
                        if (!DocumentUtils.IsActiveUIDocument(uiApp, ((ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value).Element.Document))
                            return false;

                        if (((ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value).Element.Category.Id.IntOrLong() != -2003600)
                            vis = false;
                    }
                    foreach (DataGridViewCell cell in _elementBrowser.bidBrowser.dataGridView.SelectedCells)
                    {
                        if (!DocumentUtils.IsActiveUIDocument(uiApp, ((ElementInfoCS)cell.OwningRow.Cells["ZALTEZAElementHid"].Value).Element.Document))
                            return false;

                        if (((ElementInfoCS)cell.OwningRow.Cells["ZALTEZAElementHid"].Value).Element.Category.Id.IntOrLong() != -2003600)
                            vis = false;
                    }
                }
            }
            catch (Exception)
            {
                vis = false;
            }
            return vis;
        }
        /// <summary>
        /// Hands the real work to the task executor, which decides between modal and modeless
        /// running; the lambda passes along the original `sender` and `e`.
        /// </summary>
        private void menuItemCalculateAreas_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(
               new Action(() => { menuItemCalculateAreas_ClickTask(sender, e); }), "");
        }

        /// <summary>
        /// Computes area values for the elements in the grid and writes them into the parameter
        /// chosen by `CalculateAreasGetDataFromDataGrid`, then shows that parameter in the browser.
        /// Every path, including the early return, ends in the finally that commits the modeless
        /// transaction.
        /// </summary>
        private void menuItemCalculateAreas_ClickTask(object sender, EventArgs e)

        {
            Autodesk.Revit.DB.Category targetCategory = null;
            string targetParameter = string.Empty;
            List<Element> selectedElements = new List<Element>();
            DataGridView dataGrid = _elementBrowser.bidBrowser.DataGridView;

            try
            {
                StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemCalculateAreas"));

                // Fills `targetCategory`, `targetParameter`, `selectedElements` and possibly
                // `dataGrid` by ref; a false result skips the whole calculation.
                if (LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateAreas.CalculateAreasGetDataFromDataGrid(ref targetCategory,
                    ref targetParameter, ref selectedElements, ref dataGrid, _uiApp.ActiveUIDocument.Document))
                {
                    if (string.IsNullOrWhiteSpace(targetParameter))
                        return;

                    #region Redefine selected elements
                    selectedElements = _elementBrowser.GetSelectedElements();
                    // A single selected element widens the scope to every element of the target
                    // category in the browser, so one selected row updates the whole category.
                    if (selectedElements.Count == 1 && targetCategory != null)
                        selectedElements = _elementBrowser.GetAllElementsAsElementsForCategory(targetCategory.Id.IntOrLong());
                    #endregion

                    #region Calculate Areas
                    LanmeNo.Revit.Extentions.BID.ModifyElementsMenuItems.CalculateAreas calculateAreas = new LanmeNo.Revit.Extentions.BID.ModifyElementsMenuItems.CalculateAreas(_uiApp);
                    // The calculation runs inside a subtransaction that is always rolled back, so
                    // any model changes it makes to get areas are discarded. Only the returned
                    // values survive and are written below.
                    SubTransaction st = new SubTransaction(_document);
                    st.Start();
                    List<LanmeNo.ElementUtils.StorageClasses.ElementAndObject> output;
                    try
                    {
                        output = calculateAreas.Calculate(selectedElements);
                    }
                    finally
                    {
                        st.RollBack();
                    }

                    #region Set Value to Parameter
                    if (output != null && output.Count > 0)
                    {
                        foreach (LanmeNo.ElementUtils.StorageClasses.ElementAndObject item in output)
                        {
                            try
                            {
                                // A value that cannot be set for one element is skipped silently,
                                // so the other elements are still updated.
                                ParameterUtilsAc.SetParameterValue(item.Element, targetParameter, item.Value);
                            }
                            catch
                            {
                            }
                        }
                    }
                    #endregion
                    #region Parameter handling
                    // Makes sure the target parameter exists as a browser column and is shown
                    // before the light refresh redraws it with the new values.
                    _elementBrowser.AddToAllParametersIfNeeded(targetParameter, selectedElements);
                    _elementBrowser.AddToSelectedParameters(targetParameter);
                    #endregion
                    _elementBrowser.RefreshDataLIGHT(targetParameter, null, true, true, false);
                    #endregion
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
            finally
            {
                CommitModelessTransaction(false);
            }
        }

        /// <summary>
        /// Runs the sort-mark task through the same modal/modeless task executor as the area
        /// command.
        /// </summary>
        private void menuItemSortMark_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(
               new Action(() => { menuItemSortMark_ClickTask(sender, e); }), "");
        }

        /// <summary>
        /// Runs sort-mark numbering on the browser selection inside a modeless transaction, then
        /// shows the chosen parameter. When the first selected element has category id -2000220,
        /// the grid-sorting handler is called instead. The progress bar is hidden after the
        /// finally, on every path.
        /// </summary>
        private void menuItemSortMark_ClickTask(object sender, EventArgs e)
        {
            try
            {
                StartTransactionForModeless(Ac.Mui.Localization.GetString("FormSortMark_TabPageSortMark"));

                #region Data variables
                Autodesk.Revit.DB.Category targetCategory = null;
                string targetParameter = null;
                List<Element> selectedElements = null;
                #endregion
                List<Element> forSortmark = _elementBrowser.GetSelectedElements();

                // Reads only the first element's category; a null category throws here, and the
                // catch below shows the message.
                if (forSortmark.Count > 0 && forSortmark[0].Category.Id.IntOrLong() == -2000220)
                    menuItemSortGrids_Click(null, null);
                else
                {
                    #region Get data
                    if (ToolStripMenuItemSortMarkGetData(ref targetCategory, ref targetParameter, ref selectedElements))
                    {
                        #region Modify selected objects
                        // With one element or none selected, the list becomes null before `Sort`
                        // receives it.
                        if (selectedElements.Count == 1 || selectedElements.Count == 0)
                            selectedElements = null;

                        // Returning here still runs the finally that commits the transaction, and
                        // the progress-bar hide below.
                        if (string.IsNullOrWhiteSpace(targetParameter))
                            return;

                        string TemplateFilePath = LibraryLocation;

                        List<Element> markedElem;

                        // `Sort` may change `targetParameter` and `selectedElements` by ref, so
                        // the browser updates below use the values it hands back. The browser is
                        // refreshed only when the dialog ends with `FormExitCodes.Ok`.
                        FormExitCodes result = LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.SortMarkFunctions.Sort(_uiApp, targetCategory, ref targetParameter, ref selectedElements, out markedElem, TemplateFilePath, "", false, true, false, "");
                        if (result == FormExitCodes.Ok)
                        {
                            _elementBrowser.AddToAllParametersIfNeeded(targetParameter, selectedElements);
                            _elementBrowser.AddToSelectedParameters(targetParameter);
                            _elementBrowser.RefreshDataLIGHT(targetParameter, null, true, true, false);
                        }
                        #endregion
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally
            {
                CommitModelessTransaction(false);
            }
            LanmeNo.ProgressBar.Progress.Hide();
        }
    }
}
