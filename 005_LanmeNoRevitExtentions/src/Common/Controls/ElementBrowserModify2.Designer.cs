using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.UnitUtilities.HelperUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.Attributes;
using ComboBox = System.Windows.Forms.ComboBox;
using Button = System.Windows.Forms.Button;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        public void RefreshAllDataFromSortFilter()
        {
            try
            {
                string cn = FormMultiConfigurationController._multiCategoryName;
                if (_selectedCategories.Count == 1)
                {
                    cn = _selectedCategories[0].Name;
                }
                DataSerializations.ElementFilter ef = null;
                ElementFilterSelected efs = null;
                controler.GetFilter(out ef, out efs);
                SortFilterSerialization2 sortFilter = FormMultiConfigurationController.SortFilterController.Deserialize(cn, efs.ConfigurationName + ".xml");
                List<ElementInfoCS> newElements = new List<ElementInfoCS>();
                ExtraxtElements(uiApp, ref newElements, _allDocuments, _selectedCategories, sortFilter);
                SetAllElememts(newElements);
                RefreshAllData(false);
                RefreshConfiguration();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentDisplayName(),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public List<DataGridViewColumn> GetVisibleColumns()
        {
            return DgvUtils.GetVisibleColumns(bidBrowser.dataGridView);
        }

        public List<string> GetVisibleColumnsNames()
        {
            return GetVisibleColumns().Select(item => new { cn = item.Name }).OrderBy(a => a.cn).Select(a => a.cn).ToList();
        }

        public BidBrowserModify2 GetBidBrowser()
        {
            return bidBrowser;
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.bidBrowser = new LanmeNo.Revit.Extentions.Common.Controls.BidBrowserModify2()
            {
                SortTreeView = true
            };
            this.pnDynamicSection123 = new System.Windows.Forms.Panel();
            this.labelElementGrouping = new System.Windows.Forms.Label();
            this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
            this.labelNumberOfRows = new System.Windows.Forms.Label();
            this.labelNumberOfRowsValue = new System.Windows.Forms.Label();
            this.pnDynamicSection = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnDynamicSection123.SuspendLayout();
            this.tlpTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.bidBrowser, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnDynamicSection123, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(730, 308);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // bidBrowser
            // 
            this.bidBrowser.AutoSize = true;
            this.bidBrowser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.Location = new System.Drawing.Point(0, 25);
            this.bidBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(730, 283);
            this.bidBrowser.TabIndex = 0;
            // 
            // pnDynamicSection123
            // 
            this.pnDynamicSection123.Controls.Add(this.labelElementGrouping);
            this.pnDynamicSection123.Controls.Add(this.tlpTop);
            this.pnDynamicSection123.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnDynamicSection123.Location = new System.Drawing.Point(0, 0);
            this.pnDynamicSection123.Margin = new System.Windows.Forms.Padding(0);
            this.pnDynamicSection123.MinimumSize = new System.Drawing.Size(10, 10);
            this.pnDynamicSection123.Name = "pnDynamicSection123";
            this.pnDynamicSection123.Size = new System.Drawing.Size(730, 25);
            this.pnDynamicSection123.TabIndex = 1;
            // 
            // labelElementGrouping
            // 
            this.labelElementGrouping.AutoSize = true;
            this.labelElementGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelElementGrouping.Location = new System.Drawing.Point(0, 0);
            this.labelElementGrouping.Name = "labelElementGrouping";
            this.labelElementGrouping.Size = new System.Drawing.Size(79, 13);
            this.labelElementGrouping.TabIndex = 8;
            this.labelElementGrouping.Text = "aaaaaaaaaaaa";
            this.labelElementGrouping.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tlpTop
            // 
            this.tlpTop.AutoSize = true;
            this.tlpTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTop.ColumnCount = 3;
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.Controls.Add(this.pnDynamicSection, 0, 0);
            this.tlpTop.Controls.Add(this.labelNumberOfRows, 1, 0);
            this.tlpTop.Controls.Add(this.labelNumberOfRowsValue, 2, 0);
            this.tlpTop.Location = new System.Drawing.Point(183, 0);
            this.tlpTop.Name = "tlpTop";
            this.tlpTop.RowCount = 1;
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.Size = new System.Drawing.Size(135, 13);
            this.tlpTop.TabIndex = 7;
            // 
            // labelNumberOfRows
            // 
            this.labelNumberOfRows.AutoSize = true;
            this.labelNumberOfRows.Location = new System.Drawing.Point(3, 0);
            this.labelNumberOfRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelNumberOfRows.Name = "labelNumberOfRows";
            this.labelNumberOfRows.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.labelNumberOfRows.Size = new System.Drawing.Size(96, 13);
            this.labelNumberOfRows.TabIndex = 6;
            this.labelNumberOfRows.Text = "Number of Rows";
            this.labelNumberOfRows.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelNumberOfRowsValue
            // 
            this.labelNumberOfRowsValue.AutoSize = true;
            this.labelNumberOfRowsValue.Location = new System.Drawing.Point(105, 0);
            this.labelNumberOfRowsValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelNumberOfRowsValue.Name = "labelNumberOfRowsValue";
            this.labelNumberOfRowsValue.Size = new System.Drawing.Size(27, 13);
            this.labelNumberOfRowsValue.TabIndex = 6;
            this.labelNumberOfRowsValue.Text = "N/A";
            this.labelNumberOfRowsValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnDynamicSection
            // 
            this.pnDynamicSection.AutoSize = true;
            this.pnDynamicSection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnDynamicSection.Location = new System.Drawing.Point(0, 0);
            this.pnDynamicSection.Margin = new System.Windows.Forms.Padding(0);
            this.pnDynamicSection.Name = "pnDynamicSection";
            this.pnDynamicSection.Size = new System.Drawing.Size(0, 0);
            this.pnDynamicSection.TabIndex = 7;
            // 
            // ElementBrowserModify2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ElementBrowserModify2";
            this.Size = new System.Drawing.Size(10, 10);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnDynamicSection123.ResumeLayout(false);
            this.pnDynamicSection123.PerformLayout();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        protected virtual void GridContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (miDefineConnections != null)
            {
                this.PrepareElementsForDefineConnection();
            }

            this.miPaste.Enabled = this.SetMenuItemPaste();
            var setMenuItemCalculateValueReturn = this.SetMenuItemCalculateValue();
            this.miCalculateValue.Enabled = setMenuItemCalculateValueReturn;
            if (this.menuItemCopyValue != null)
            { 
                this.menuItemCopyValue.Enabled = setMenuItemCalculateValueReturn;
            }
            if (!aded)
            {
                if (((ToolStrip)this.bidBrowser.GridContextMenu).Items.ContainsKey("miCalculateValue"))
                {
                    int idx = ((ToolStrip)this.bidBrowser.GridContextMenu).Items.IndexOfKey("miCalculateValue");
                    ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Insert(idx, (ToolStripItem)new ToolStripSeparator());
                    aded = true;
                }
            }
            this.RemoveFirstRedundantSeparator();
            this.RemoveDoubleSeparators();
            this.RemoveLastRedundantSeparator();
        }

        private void RemoveFirstRedundantSeparator()
        {
            try
            {
                if (((ToolStrip)this.bidBrowser.GridContextMenu).Items[0] is ToolStripSeparator)
                {
                    ((ToolStrip)this.bidBrowser.GridContextMenu).Items[0].Visible = false;
                }
                else
                {
                    bool doIt = true;
                    int index = GuiControlUtils.GetFirstMenuSeparatorIndex(((ToolStrip)this.bidBrowser.GridContextMenu).Items);
                    for (int i = index - 1; i >= 0; i--)
                    {
                        if (((ToolStrip)this.bidBrowser.GridContextMenu).Items[i].Available)
                        {
                            doIt = false;
                            break;
                        }
                    }
                    if (doIt)
                    { 
                        ((ToolStrip)this.bidBrowser.GridContextMenu).Items[index].Visible = false;
                    }
                }
            }
            catch { }
        }

        public void RemoveLastRedundantSeparator()
        {
            try
            {
                if (((ToolStrip)this.bidBrowser.GridContextMenu).Items[((ToolStrip)this.bidBrowser.GridContextMenu).Items.Count - 1] is ToolStripSeparator)
                {
                    ((ToolStrip)this.bidBrowser.GridContextMenu).Items[((ToolStrip)this.bidBrowser.GridContextMenu).Items.Count - 1].Visible = false;
                }
                else
                {
                    bool doIt = true;
                    int index = GuiControlUtils.GetLastMenuSeparatorIndex(((ToolStrip)this.bidBrowser.GridContextMenu).Items);
                    for (int i = index + 1; i < ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Count; i++)
                    {
                        if (((ToolStrip)this.bidBrowser.GridContextMenu).Items[i].Available)
                        {
                            doIt = false;
                            break;
                        }
                    }
                    if (doIt)
                    { 
                        ((ToolStrip)this.bidBrowser.GridContextMenu).Items[index].Visible = false;
                    }
                }
            }
            catch { }
        }

        public void RemoveDoubleSeparators()
        {
            try
            {
                for (int i = 0; i < ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Count - 1; i++)
                {
                    if (((ToolStrip)this.bidBrowser.GridContextMenu).Items[i] is ToolStripSeparator)
                    {
                        bool doIt = false;
                        for (int j = i + 1; j < ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Count; j++)
                        {
                            if (((ToolStrip)this.bidBrowser.GridContextMenu).Items[j] is ToolStripSeparator)
                            {
                                doIt = true;
                                break;
                            }
                            if (!((ToolStrip)this.bidBrowser.GridContextMenu).Items[j].Available)
                            {
                                continue;
                            }
                            break;
                        }
                        if (doIt)
                        {
                            ((ToolStrip)this.bidBrowser.GridContextMenu).Items[i].Visible = false;
                        }
                    }
                }
            }
            catch { }
        }

        private bool SetMenuItemCalculateValue()
        {
            return true;
        }

        private void InitializeCreateSharedParametersMenuItem()
        {
            this.menuItemCreateSharedParameters = new ToolStripMenuItem();
            this.menuItemCreateSharedParameters.Name = "menuItemCreateSharedParameters";
            this.menuItemCreateSharedParameters.Size = new System.Drawing.Size(203, 22);
            this.menuItemCreateSharedParameters.Text = Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameter");
            if (((ToolStrip)this.bidBrowser.GridContextMenu).Items.ContainsKey("menuItemSelectColumn"))
            {
                int menuItemSelectColumnIndex = ((ToolStrip)this.bidBrowser.GridContextMenu).Items.IndexOfKey("menuItemSelectColumn");
                ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Insert(menuItemSelectColumnIndex - 1, (ToolStripItem)this.menuItemCreateSharedParameters);
                ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Insert(menuItemSelectColumnIndex - 1, (ToolStripItem)new ToolStripSeparator());
            }
            else
            {
                ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Add((ToolStripItem)this.menuItemCreateSharedParameters);
            }
            this.menuItemCreateSharedParameters.Click += new System.EventHandler(this.menuItemCreateSharedParameters_Click);
        }

        private void menuItemCreateSharedParameters_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => this.menuItemCreateSharedParameters_Click_Task(sender, e), "");
        }

        public void menuItemCreateSharedParameters_Click_Task(object sender, EventArgs e)
        {
            List<Category> selCategories = this.GetSelectedElementsCategories();
            if (selCategories != null && selCategories.Count > 0)
            {
                Transaction t = null;
                try
                {
                    Dictionary<ForgeTypeId, Dictionary<string, ForgeTypeId>> unitTypeDict =
                        UnitTypeEnumerator.GetGroupedParameterTypesByUnitGroup(this.uiApp.ActiveUIDocument.Document);
                    Dictionary<string, SharedParameterInfo> existingSharedParameters =
                         SharedParameterInfo.GetExistingSharedParameters(this.uiApp.ActiveUIDocument.Document, false);
                    FormAddSharedParameter formAddSharedParameter = new FormAddSharedParameter(this.uiApp.ActiveUIDocument.Document, existingSharedParameters, unitTypeDict);
                    if (formAddSharedParameter.ShowDialog() == DialogResult.OK && formAddSharedParameter.ParameterForCreation != null)
                    {
                        if (!this.FindForm().Modal)
                        {
                            t = new Transaction(this.uiApp.ActiveUIDocument.Document);
                            t.Start(Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameter"));
                        }
                        string fileName = SharedParameters.tools4RevitSharedFile;
                        string prefix = ConfigAppDomain.GetComponentDisplayName();
                        bool useGeneralFile = true;
                        bool usePDF = false;
                        try
                        {
                            if (formAddSharedParameter.Settings != null && !formAddSharedParameter.Settings.UseGeneral &&
                                !string.IsNullOrWhiteSpace(formAddSharedParameter.Settings.File)
                                && !string.IsNullOrWhiteSpace(formAddSharedParameter.Settings.Group)
                                && System.IO.File.Exists(formAddSharedParameter.Settings.File))
                            { 
                                fileName = formAddSharedParameter.Settings.File;
                                prefix = formAddSharedParameter.Settings.Group;
                                useGeneralFile = false;
                                usePDF = true;
                            }
                        }
                        catch {}
                        Dictionary<string, SharedParameters.Definition> paramDefinitions = new Dictionary<string, SharedParameters.Definition>();
                        CategorySet catSet = new CategorySet();
                        foreach (Category cat in selCategories)
                        {
                            catSet.Insert(cat);
                        }
                        paramDefinitions[formAddSharedParameter.ParameterForCreation.Name] =
                            new SharedParameters.Definition(formAddSharedParameter.ParameterForCreation.Name, formAddSharedParameter.ParameterForCreation.ParameterType,
                            catSet, formAddSharedParameter.ParameterForCreation.ParameterGroup, true, !formAddSharedParameter.ParameterForCreation.Instance);
                            SharedParameters.CreateSharedParametersNew(
                            this.uiApp.ActiveUIDocument.Document, fileName, prefix,
                            paramDefinitions,
                            false, useGeneralFile, usePDF, true, false, false);
                        /// <summary>make sure storage type is properly defined - use current parameters</summary>
                        formAddSharedParameter.ParameterForCreation.StorageType = ParameterInfo.GetStorageType(this._allElements, formAddSharedParameter.ParameterForCreation);

                        string createdParameters = SharedParameters.CreatedParameters;
                        string existingParameters = SharedParameters.ExistingParameters;
                        if (!string.IsNullOrWhiteSpace(createdParameters) || !string.IsNullOrWhiteSpace(existingParameters))
                        {
                            if (t != null && t.GetStatus() == TransactionStatus.Started)
                            {
                                t.Commit();
                            }
                            string msg = string.Empty;
                            if (string.IsNullOrEmpty(existingParameters))
                            {
                                existingParameters = existingParameters + " - " + "\n";
                            }
                            msg += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersExist"), existingParameters);
                            msg += "\n";
                            if (string.IsNullOrEmpty(createdParameters))
                            {
                                createdParameters = createdParameters + " - " + "\n";
                            }
                            msg += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), createdParameters);
                            if (!string.IsNullOrEmpty(msg))
                            {
                                MessageBox.Show(msg, ConfigAppDomain.GetComponentDisplayName(),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            /// <summary>add created additionalparameter to select and info lists</summary>
                            AddToSelectedParameters(formAddSharedParameter.ParameterForCreation);
                            AddToSelectedParametersInfoList(formAddSharedParameter.ParameterForCreation);
                            RefreshDataHEAVY(false, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentDisplayName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (t != null && t.GetStatus() == TransactionStatus.Started)
                    {
                        t.RollBack();
                    }
                }
            }
        }


        public void AddToAllParametersIfNeeded(string parameterName, ParameterInfo pi)
        {
            if (!allParameters.Any(x => x.Key == parameterName) && pi != null)
            {
                allParameters.Add(parameterName, pi);
            }
            this.RefreshSchedulableFieldsIfNeeded();
        }

        private void InitalizeMenuItems()
        {
            ((ToolStripDropDown)this.bidBrowser.GridContextMenu).Opening += new CancelEventHandler(this.GridContextMenu_Opening);
            ((ToolStrip)this.bidBrowser.GridContextMenu).Items["menuItemChangeValue"].Text = Ac.Mui.Localization.GetString("menuItemChangeSelectedParameters");
            this.miCopy = new ToolStripMenuItem();
            this.miCopy.Name = "miCopy";
            this.miCopy.Size = new System.Drawing.Size(203, 22);
            this.miCopy.Text = Ac.Mui.Localization.GetString("menuItemCopy");
            if (this.IncludeCopy)
            {
                this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
                this.miCopy.ShortcutKeys = Keys.C | Keys.Control;
                ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Add(this.miCopy);
            }
            this.miPaste = new ToolStripMenuItem();
            this.miPaste.Name = "miPaste";
            this.miPaste.Size = new System.Drawing.Size(203, 22);
            this.miPaste.Text = Ac.Mui.Localization.GetString("menuItemPaste");
            if (this.IncludePaste)
            {
                this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
                this.miPaste.ShortcutKeys = Keys.V | Keys.Control;
                ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Add(this.miPaste);
            }
            this.menuItemCopyValue = new ToolStripMenuItem();
            this.menuItemCopyValue.Name = "menuItemCopyValue";
            this.menuItemCopyValue.Size = new System.Drawing.Size(203, 22);
            this.menuItemCopyValue.Text = Ac.Mui.Localization.GetString("menuItemCopyValue");
            if (this.IncludeCopyValue)
            {
                this.menuItemCopyValue.Click += new System.EventHandler(this.menuItemCopyValue_Click);
                ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Add(this.menuItemCopyValue);
            }
            this.miCalculateValue = new ToolStripMenuItem();
            this.miCalculateValue.Name = "miCalculateValue";
            this.miCalculateValue.Tag = "miCalculateValue";
            this.miCalculateValue.Size = new System.Drawing.Size(203, 22);
            this.miCalculateValue.Text = Ac.Mui.Localization.GetString("menuItemCalculateValue");
            if (this.IncludeCalculateValue)
            {
                if (!MultiConfigurationController2.includeFormulasForCalculatingValue)
                {
                    this.miCalculateValue.Click += new System.EventHandler(this.miCalculateValue_Click_NEW);
                }
                else
                {
                    this.miCalculateValue.Click += new System.EventHandler(this.miCalculateValue_Click_WithFormulasPersistance);
                }
                ((ToolStrip)this.bidBrowser.GridContextMenu).Items.Add(this.miCalculateValue);
            }

            int firstMenuSeparatorIndex = GuiControlUtils.GetFirstMenuSeparatorIndex(((ToolStrip)this.BidBrowser.GridContextMenu).Items);
            MODIFY2_TEST form = (this.FindForm() as MODIFY2_TEST);
            if (form != null && form._createAdditionalMenuForDataReader)
            { 
                this.menuItemShowGeneralParameterCreationForm = new ToolStripMenuItem();
                this.menuItemShowGeneralParameterCreationForm.Name = "menuItemShowGeneralParameterCreationForm";
                this.menuItemShowGeneralParameterCreationForm.Size = new System.Drawing.Size(203, 22);
                this.menuItemShowGeneralParameterCreationForm.Text = Ac.Mui.Localization.GetString("menuItemShowGeneralParameterCreationForm");
                this.menuItemShowGeneralParameterCreationForm.Click += new System.EventHandler(this.menuItemShowGeneralParameterCreationForm_Click);
                ((ToolStrip)this.BidBrowser.GridContextMenu).Items.Insert(firstMenuSeparatorIndex + 1, this.menuItemShowGeneralParameterCreationForm);
            }
        }

        private void PrepareElementsForDefineConnection()
        {
            var selectedElementSet = this.GetSelectedElementInfoCSs();
            if (this.ManageDefineConnectionActivation(selectedElementSet))
            {
                this.selectedElementsForDefineConnection = selectedElementSet;
            }
        }

        private bool SetMenuItemPaste()
        {
            if (this.bidBrowser.DataGridView.SelectedCells.Count != 1 || this.cells == null)
            {
                return false;
            }
            return true;
        }
    }
}
