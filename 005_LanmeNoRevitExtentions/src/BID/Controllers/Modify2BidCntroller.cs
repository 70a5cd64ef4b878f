/*
 * Adds two context-menu commands to the BID element browser grid: defining connections and drawing
 * area boundaries. InitController must run first, because it stores the browser, application and
 * document that both click handlers use, and it builds the menu items. Each time the grid menu
 * opens, Grid_Opening shows each item only when every selected element has that item's category
 * id. DefineConnections_Click and DrawAreaBoundaries_Click change the model and then close the
 * parent form when it is a MODIFY2_TEST.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.BID.Controllers
{
    public class Modify2BidCntroller : Modify2CommonCommandsCntroller, IModifyElementsController2
    {
        /// <summary>
        /// Both fields are set only in InitController, so the click handlers depend on that call
        /// having happened.
        /// </summary>
        private UIApplication _uiApp;
        private Document _document;

        #region Fields
        protected ToolStripMenuItem menuItemDefineConnections;
        protected ToolStripMenuItem menuItemDrawAreaBoundaries;
        #endregion

        #region Methods

        void IModifyElementsController2.InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;
            _uiApp = this._elementBrowser.uiApp;
            _document = this._elementBrowser.uiApp.ActiveUIDocument.Document;

            this.GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;
            this.GridContextMenu.Opening += Grid_Opening;

            // This flag is cleared before base.InitController runs, so the base call sees the
            // cleared value.
            createClassificationMenu = false;
            base.InitController(ref elementBrowser);
            // The menu is built after the base initialisation, so the search for the anchor item
            // runs on the menu as the base call left it.
            InitalizeMenu();
        }

        /// <summary>
        /// A category test is done once per element. A null element or a null category clears both
        /// flags. Example: two elements whose category id equals windowCategoryId show only the
        /// define-connections item. An empty selection leaves hasElements false and hides both
        /// items.
        /// </summary>
        private void Grid_Opening(object sender, EventArgs e)
        {
            long windowCategoryId = -2001320;
            long doorCategoryId = -2000051;
            bool areAllElementsWindows = true;
            bool areAllDoors = true;
            bool hasElements = false;
            menuItemDefineConnections.Visible = false;

            foreach (Element elem in _elementBrowser.GetSelectedElements())
            {
                hasElements = true;
                if (elem == null || elem.Category == null)
                {
                    areAllElementsWindows = false;
                    areAllDoors = false;
                }
                else
                {
                    if (elem.Category.Id.IntOrLong() != windowCategoryId)
                    {
                        areAllElementsWindows = false;
                    }
                    if (elem.Category.Id.IntOrLong() != doorCategoryId)
                    {
                        areAllDoors = false;
                    }
                }
            }
            menuItemDefineConnections.Visible = hasElements && areAllElementsWindows;
            menuItemDrawAreaBoundaries.Visible = hasElements && areAllDoors;
        }

        private void InitalizeMenu()
        {
            this.menuItemDefineConnections = new ToolStripMenuItem();
            this.menuItemDefineConnections.Name = "menuItemDefineConnections";
            this.menuItemDefineConnections.Size = new System.Drawing.Size(203, 22);
            this.menuItemDefineConnections.Text = Localization.GetString("DefineConnectionsForm");
            this.menuItemDefineConnections.Click += new EventHandler(DefineConnections_Click);

            this.menuItemDrawAreaBoundaries = new ToolStripMenuItem();
            this.menuItemDrawAreaBoundaries.Name = "menuItemDrawAreaBoundaries";
            this.menuItemDrawAreaBoundaries.Size = new System.Drawing.Size(203, 22);
            this.menuItemDrawAreaBoundaries.Text = Localization.GetString("menuItemDrawAreaBoundaries");
            this.menuItemDrawAreaBoundaries.Click += new EventHandler(DrawAreaBoundaries_Click);

            // Both items are inserted at the same index, so the define-connections item ends up
            // directly above draw-area-boundaries, and both sit before the anchor. If no item
            // named menuItemSetFramingLocationMark exists, neither item is added.
            for (var i = 0; i < GridContextMenu.Items.Count; i++)
            {
                if (GridContextMenu.Items[i].Name == "menuItemSetFramingLocationMark")
                {
                    GridContextMenu.Items.Insert(i, menuItemDrawAreaBoundaries);
                    GridContextMenu.Items.Insert(i, menuItemDefineConnections);
                    break;
                }
            }
        }

        /// <summary>
        /// The curves are drawn inside a SubTransaction. It is committed only when
        /// DrawAreaBoundaryCurves returns Succeeded, and then the parent form is closed with OK.
        /// Any other result, or an exception (whose message is shown), falls through to the
        /// rollback.
        /// </summary>
        private void DrawAreaBoundaries_Click(object sender, EventArgs e)
        {
            Autodesk.Revit.DB.SubTransaction transaction = new Autodesk.Revit.DB.SubTransaction(this._document);
            transaction.Start();
            try
            {
                AreaManager areaManager = new AreaManager(_document);
                var elementToManage = _elementBrowser.GetSelectedElements();
                if (areaManager.DrawAreaBoundaryCurves(elementToManage) == Result.Succeeded)
                {
                    transaction.Commit();
                    MODIFY2_TEST parentForm = this._elementBrowser.FindForm() as MODIFY2_TEST;
                    if (parentForm != null)
                    {
                        parentForm.DialogResult = DialogResult.OK;
                        parentForm.Close();
                    }
                    // This return skips the RollBack below, which would otherwise undo the
                    // committed work.
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            transaction.RollBack();
        }

        /// <summary>
        /// On OK, loads are set for the selected elements using the dialog's chosen cbAccordingTo
        /// value and its checkbox. The view is regenerated, and the parent form is closed with the
        /// RefreshList exit code. The dialog is disposed whether or not OK was pressed.
        /// </summary>
        private void DefineConnections_Click(object sender, EventArgs e)
        {
            DefineConnectionsForm transferForm = new DefineConnectionsForm(Localization.GetString("DefineConnectionsForm"));
            transferForm.ShowDialog();
            if (transferForm.DialogResult == DialogResult.OK)
            {
                SetLoad connections = new SetLoad(_uiApp);
                HashSet<ElementInfoCS> elemIdList = this._elementBrowser.GetSelectedElementInfoCSs();
                connections.SetLoads(elemIdList, transferForm.cbAccordingTo.SelectedValue.ToString(), transferForm.checkBoxGoodCooperation.Checked);
                MODIFY2_TEST parentForm = this._elementBrowser.FindForm() as MODIFY2_TEST;
                if (parentForm != null)
                {
                    // The regeneration and refresh run only when the parent is a MODIFY2_TEST,
                    // together with setting its exit code.
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(_uiApp.ActiveUIDocument);
                    parentForm.ExitCode = FormExitCodes.RefreshList;
                    parentForm.Close();
                }
            }
            transferForm.Dispose();
        }
        #endregion
    }
}
