/*
 * Adds extra commands to an element browser grid in Revit. InitController binds the controller to
 * a browser, reading the application, the active document and the grid context menu from it. It
 * then builds the menu commands and takes over the grid's change-value menu item. On a modeless
 * form, StartTransactionForModeless and CommitModelessTransaction share one Transaction field and
 * must be called in that order around a model change. The type-parameter change handler turns the
 * selection into element types and sends the edit down one of three paths: a value written through
 * the grid cells, a material change, or a pair of custom delegates.
 */
using Ac.Mui;
using LanmeNo.BimTreeCore;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Mime;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Path = System.IO.Path;
using Window = System.Windows.Window;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
        public ElementBrowserModify2 _elementBrowser;
        private UIApplication _uiApp;
        private Document _document;
        protected ToolStripMenuItem menuItemCalculateAreas;
        protected ToolStripMenuItem menuItemCalculateCoordinates;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByEndPoint;

        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByEndPoint;

        protected ToolStripMenuItem menuItemCalculateElevations;
        protected ToolStripMenuItem menuItemCalculateElevationsSharedTop;
        protected ToolStripMenuItem menuItemCalculateElevationsSharedBottom;

        protected ToolStripMenuItem menuItemCalculateElevationsProjectTop;
        protected ToolStripMenuItem menuItemCalculateElevationsProjectBottom;
        protected ToolStripMenuItem menuItemCalculateElevationsLevelTop;
        protected ToolStripMenuItem menuItemCalculateElevationsLevelBottom;
        protected ToolStripMenuItem menuItemCopyHostElementMark;
        protected ToolStripMenuItem menuItemExplodeWall;
        protected ToolStripMenuItem menuItemSetFramingLocationMark;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkStart;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkLocation;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkEnd;

        protected ToolStripMenuItem menuItemShowRoomData;
        protected ToolStripMenuItem menuItemShowRoomDataLessWall;
        protected ToolStripMenuItem menuItemShowRoomsDataByCeilingHeight;

        protected ToolStripMenuItem menuItemSetSwingDirection;
        protected ToolStripMenuItem menuItemReplaceWindow;
        protected ToolStripMenuItem menuItemReplaceDoor;
        protected ToolStripMenuItem menuItemReplaceCurtainWallWithWindow;
        public ToolStripMenuItem menuItemSortMark;
        protected ToolStripMenuItem menuItemWriteHandFlipOrientation;
        public bool initSortMark = false;
        protected ToolStripMenuItem menuItemSetZone;

        /// <summary>
        /// Must run before the other members here, because it fills the browser, application,
        /// document and context-menu fields that the handlers read. A hosting form that is not
        /// modal counts as modeless, and that turns the transaction methods on.
        /// InitalizeMenuCommands runs only after GridContextMenu has been set.
        /// </summary>
        public virtual void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;
            _uiApp = _elementBrowser.uiApp;
            _document = _elementBrowser.uiApp.ActiveUIDocument.Document;
            GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;
            isModlessForm = !_elementBrowser.FindForm().Modal;
            InitalizeMenuCommands();
            elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;
            // The change-value item is rewired so its clicks reach this controller instead of the
            // browser's own handler. If the item is absent, the indexer yields null and the
            // exception that follows is swallowed, so the menu keeps its old handler.
            try
            {
                elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"].Click -= elementBrowser.bidBrowser.miChangeValue_Click;
                elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"].Click += menuItemChangeValue_Click;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Taken from the browser in InitController.
        /// </summary>
        protected ContextMenuStrip GridContextMenu;
        protected ToolStripMenuItem menuItemCalculateOrientation;

        protected ToolStripMenuItem menuItemAllowWallJoinsAtEnd;
        protected ToolStripMenuItem menuItemDisallowWallJoinsAtEnd;
        protected ToolStripMenuItem menuItemAllowWallJoinsAtEndOnlyIntersections;
        protected ToolStripMenuItem menuItemDisallowWallJoinsAtEndOnlyIntersections;
        protected ToolStripMenuItem menuItemDisallowWallJoinsToSelected;
        protected ToolStripMenuItem menuItemWallJoinsConfiguration;
        protected ToolStripMenuItem menuItemWallJoins;
        protected ToolStripMenuItem menuItemReplaceType;
        protected ToolStripMenuItem menuItemChangeType;
        protected ToolStripMenuItem menuItemUniformatClassificationFlat;
        protected ToolStripMenuItem menuItemUniformatClassification;
        protected ToolStripMenuItem menuItemOmniClassClassificationFlat;
        protected ToolStripMenuItem menuItemOmniClassClassification;
        protected ToolStripMenuItem menuItemCCSSpaceFunctionClassification;
        protected ToolStripMenuItem menuItemCunecoCCSSpaceFunctionClassification;
        protected ToolStripMenuItem menuItemCunecoUpdateCCSClassifications;
        protected ToolStripMenuItem menuItemCopyValueFromSchedule;
        private bool IncludeInserGravityPointMenu;
        protected ToolStripMenuItem menuItemInsertGravityPoints;
        protected ToolStripMenuItem menuItemInsertOneGravityPoint;
        public bool createClassificationMenu = false;
        public bool createClassificationMenuCuneco = false;

        /// <summary>
        /// Set once in InitController. While it is false, both transaction methods do nothing.
        /// </summary>
        protected bool isModlessForm;

        /// <summary>
        /// Commit transaction on modeless form than we need to end transaction
        /// </summary>
        /// <param name="rollBack"></param>
        public void CommitModelessTransaction(bool rollBack = false)
        {
            // On a modal form the call does nothing, whatever rollBack says.
            if (isModlessForm)
            {
                try
                {
                    if (!rollBack)
                    {
                        // Commit can report failure through its status as well as by throwing, so
                        // RolledBack and Error are checked and shown to the user.
                        TransactionStatus status = _transaction.Commit();
                        if (status == TransactionStatus.RolledBack || status == TransactionStatus.Error)
                        {
                            MessageBox.Show("The changes could not be committed and were rolled back.", LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        _transaction.RollBack();
                    }
                }
                catch (Exception ex)
                {
                    // _transaction can be null, or created but never started, when
                    // StartTransactionForModeless swallowed an error. So it is checked first, and
                    // only a transaction that is still started is rolled back. A committed or
                    // already rolled-back one is left alone.
                    if (_transaction != null && _transaction.IsValidObject && _transaction.GetStatus() == TransactionStatus.Started)
                    {
                        _transaction.RollBack();
                    }
                    MessageBox.Show(ex.Message, LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Start transaction on modeless form
        /// </summary>
        /// <param name="transactionName"></param>
        public void StartTransactionForModeless(string transactionName)
        {
            // On a modal form no transaction is created, and _transaction keeps whatever it held
            // before.
            if (isModlessForm)
            {
                // Errors while creating or starting are swallowed. The next
                // CommitModelessTransaction then fails inside its own catch and shows that error.
                try
                {
                    // Each call replaces _transaction, so starts and commits have to alternate one
                    // to one.
                    _transaction = new Transaction(_document, transactionName);
                    _transaction.Start();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shared by StartTransactionForModeless and CommitModelessTransaction. It stays null until
        /// the first start on a modeless form.
        /// </summary>
        protected Transaction _transaction;

        /// <summary>
        /// Empty virtual hook for subclasses to override.
        /// </summary>
        public virtual void AfterInitalizeMenuCommands()
        {
        }

        /// <summary>
        /// Only the first selected column decides the path. Only the first type is tested for the
        /// material path, although the whole type list is passed on. When none of the three
        /// conditions holds, the click does nothing.
        /// </summary>
        public void menuItemChangeTypeParameterValue_Click(object sender, EventArgs e)
        {
            var selectedElements = _elementBrowser.GetSelectedElements();
            // Instances without a type are dropped. If nothing in the selection has a type, the
            // method stops here.
            var selectedTypes = ConvertElementsToElementTypes(selectedElements);

            if (selectedTypes.Count == 0)
            {
                return;
            }

            if (Check4ChangeTypeParametersVisible(selectedElements, _elementBrowser.GetSelectedColumns()[0].Name))
            {
                if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0)
                {
                    // The dialog is seeded from the first selected cell. On OK, its value is
                    // written to every selected cell.
                    FormGetValue dialog = new FormGetValue(Localization.GetString("menuItemChangeValue"), _elementBrowser.bidBrowser.dataGridView.SelectedCells[0]);

                    dialog.ShowDialog();
                    if (dialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        string originalColumn = "";
                        List<Tuple<DataRow, string>> rowsOrdered = new List<Tuple<DataRow, string>>();
                        // The sort state is captured before the edit so that
                        // IfColumnSortedAfterChange can put the rows back in order once the new
                        // values might have resorted the grid.
                        BidBrowserModify2.IfColumnSortedBeforeChange(_elementBrowser.bidBrowser.dataGridView, out originalColumn, out rowsOrdered);

                        // While the cells are written, CellValueChanged is routed to
                        // DataGridView_CellValueChangedTypeParam instead of the usual handler.
                        // That way each assignment in the loop below goes through the
                        // type-parameter handler. The swap is undone right after the loop.
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged -= _elementBrowser.DataGridView_CellValueChanged;
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged += _elementBrowser.DataGridView_CellValueChangedTypeParam;

                        foreach (DataGridViewCell dataCell in _elementBrowser.bidBrowser.dataGridView.SelectedCells)
                        {
                            dataCell.Value = dialog.ReturnValue;
                        }
                        _elementBrowser.bidBrowser.buttonExport2Excel.Focus();

                        //ALWAYS INCLUDE
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged -= _elementBrowser.DataGridView_CellValueChangedTypeParam;
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged += _elementBrowser.DataGridView_CellValueChanged;
                        BidBrowserModify2.IfColumnSortedAfterChange(_elementBrowser.bidBrowser.dataGridView, originalColumn, rowsOrdered);
                        _elementBrowser.RefreshDataHEAVY(false, true);
                        // If the dialog is cancelled or no cell is selected, this return is not
                        // reached and the method ends without changes.
                        return;
                    }
                }
            }
            else if (Check4Material(selectedTypes[0]))
            {
                // ChangeMaterial gets the first type as the reference plus the whole type list. A
                // blank returned name counts as no change, and the grid is not refreshed.
                // Exceptions from the refresh are swallowed.
                string matName = ChangeMaterial(selectedTypes[0], _elementBrowser.GetSelectedColumns()[0], selectedTypes);
                try
                {
                    if (!string.IsNullOrWhiteSpace(matName))
                    {
                        _elementBrowser.RefreshDataHEAVY(false, false);
                    }
                }
                catch
                {
                }
            }
            else if (ChangeValueCustomSubRoutine is not null && ChangeValueCustomSubRoutineCheckAvailability is not null && ChangeValueCustomSubRoutineCheckAvailability(selectedElements, _elementBrowser.GetSelectedColumns()[0].Name))
            {
                // Reached only when both delegates are assigned and the availability check accepts
                // the selection and column name. The delegate gets the original instances, not
                // their types, plus the UIApplication.
                ChangeValueCustomSubRoutine(selectedElements, _elementBrowser.GetSelectedColumns()[0].Name, _elementBrowser.uiApp);
            }
        }

        /// <summary>
        /// Maps each instance to its type element, keeping input order. Duplicates are kept, so two
        /// instances of one type give that type twice. Elements whose type lookup returns null are
        /// skipped, so the result can be shorter than the input.
        /// </summary>
        private List<Element> ConvertElementsToElementTypes(List<Element> selectedElements)
        {
            List<Element> outputElements = new List<Element>();
            foreach (var element in selectedElements)
            {
                Element elementType = element.GetObjectTypeAsElement();

                if (elementType is not null)
                {
                    outputElements.Add(elementType);
                }
            }
            return outputElements;
        }

        /// <summary>
        /// Optional custom edit used as the last fallback of the change handler. It is null by
        /// default, which turns that fallback off.
        /// </summary>
        public Func<List<Element>, string, UIApplication, bool> ChangeValueCustomSubRoutine = null;

        /// <summary>
        /// Must also be assigned, and must return true for the selected elements and the first
        /// column name, before ChangeValueCustomSubRoutine is called.
        /// </summary>
        public Func<List<Element>, string, bool> ChangeValueCustomSubRoutineCheckAvailability = null;
    }
}
