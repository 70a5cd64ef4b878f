/*
 * Shows one rule parameter set as a two-column grid of captions and editable values, with an
 * optional group picture on the left and an optional element-type preview on the right. Init binds
 * the set's table and sizes the layout, and SetData must follow it to swap in checkbox or list
 * cells. Edits are committed as soon as a cell turns dirty, so every change re-renders the preview
 * straight away. Cell validation and preview double-clicks are passed on to the host through two
 * public delegate fields. Validation is forwarded only once SetData has finished.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    public class RuleParameterSetControl : System.Windows.Forms.UserControl
    {
#pragma warning disable IDE1006 // Стили именования

        /// <summary>
        /// Invoked for each cell validation, but only after SetData has set _isLoaded, so building
        /// the editor cells never reaches the host.
        /// </summary>
        public DataGridViewCellValidatingEventHandler ExternalCellValidating;
        public EventHandler ExternalVisualizationDoubleClick;

        protected bool _isLoaded;
        /// <summary>
        /// Passed as-is to the picture picker dialog.
        /// </summary>
        protected bool _showText;
        private RuleParameterSet _parameterSet;
        private System.Data.DataTable _data;
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelParameterSet;
        internal System.Windows.Forms.PictureBox pictureBoxGroupImage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        public System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.GroupBox groupBoxData;
        internal System.Windows.Forms.PictureBox pictureBoxVisualization;

#pragma warning restore IDE1006 // Стили именования

        public RuleParameterSetControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The grid width set in the designer is used as a base, and hidden picture boxes hand
        /// their width to it. With a visualisation size, the grid changes by the old box width
        /// minus the new one. For example, growing the box from 85 to 120 shrinks the grid by 35.
        /// </summary>
        internal void Init(RuleParameterSet parameterSet)
        {
            _parameterSet = parameterSet;
            this.groupBoxData.Text = parameterSet.Caption;

            // The hidden Name and RuleParameter columns are expected in this table. RuleParameter
            // carries the object that RefreshVisualisation reads back.
            _data = _parameterSet.ToDataTable();
            this.dataGrid.DataSource = _data;
            this.dataGrid.Columns["Name"].Visible = false;
            this.dataGrid.Columns["Name"].ReadOnly = true;
            this.dataGrid.Columns["RuleParameter"].Visible = false;
            this.dataGrid.Columns["RuleParameter"].ReadOnly = true;
            this.dataGrid.Columns["Caption"].ReadOnly = true;
            this.dataGrid.Columns["Value"].ReadOnly = false;
            this.dataGrid.ColumnHeadersVisible = false;
            this.dataGrid.RowHeadersVisible = false;
            // Widths of 10 or less are treated as unset, and the designer's fill sizing is kept.
            if (_parameterSet.CaptionWidth > 10) this.dataGrid.Columns["Caption"].Width = (int)_parameterSet.CaptionWidth;
            if (_parameterSet.ValueWidth > 10) this.dataGrid.Columns["Value"].Width = (int)_parameterSet.ValueWidth;
            if (_parameterSet.Resource == null)
            {
                this.dataGrid.Width += this.pictureBoxGroupImage.Width;
                this.pictureBoxGroupImage.Visible = false;
            }
            else
            {
                this.pictureBoxGroupImage.Image = _parameterSet.Resource.GetImageDefault();
            }

            if (_parameterSet.VisualisationSize == null)
            {
                this.dataGrid.Width += this.pictureBoxVisualization.Width;
                this.pictureBoxVisualization.Visible = false;
            }
            else
            {
                this.pictureBoxVisualization.Visible = true;
                int x = this.pictureBoxVisualization.Width;
                int y = this.pictureBoxVisualization.Height;
                this.pictureBoxVisualization.Size = new Size(_parameterSet.VisualisationSize.Width, _parameterSet.VisualisationSize.Height);
                this.dataGrid.Width += x - this.pictureBoxVisualization.Width;
            }
        }

        /// <summary>
        /// Opens the picker at a fixed 552×434 on the set's current image key. On OK, the key of
        /// the first selected item becomes the set's new value and its image replaces the shown
        /// one.
        /// </summary>
        private void PictureBoxGroupImage_DoubleClick(object sender, EventArgs e)
        {
            var sort = _parameterSet.GetPictureSort();
            FormShowImages form = new FormShowImages(_parameterSet.Resource.Resource, this.pictureBoxGroupImage.Size, _parameterSet.Resource.Value, _showText, sort);
            form.Text = this.FindForm().Text;
            form.Width = 552;
            form.Height = 434;
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                this._parameterSet.Resource.Value = form.ListViewImages.SelectedItems[0].ImageKey;
                this.pictureBoxGroupImage.Image = form.GetImage();
            }
            form.Dispose();
        }

        /// <summary>
        /// Row i is paired with RuleParameters[i], so the rows must keep the order produced by
        /// ToDataTable. Moving the current cell to the first value first keeps the replaced cells
        /// from being the one in edit. Any failure there is ignored.
        /// </summary>
        public void SetData()
        {
            if(this.dataGrid.Rows.Count > 0)
            {
                try
                {
                    this.dataGrid.CurrentCell = this.dataGrid.Rows[0].Cells["Value"];
                }
                catch { }
            }
            for (int i = 0; i <= _parameterSet.RuleParameters.Count - 1; i++)
            {
                if (_parameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                {
                    this.dataGrid.Rows[i].Cells["Value"] = new System.Windows.Forms.DataGridViewCheckBoxCell();
                }
                else if (_parameterSet.RuleParameters[i].KeyValues != null && _parameterSet.RuleParameters[i].KeyValues.Count > 0)
                {
                    var cell = this.dataGrid.Rows[i].Cells["Value"];
                    _parameterSet.RuleParameters[i].SetDataSource(ref cell);
                    this.dataGrid.Rows[i].Cells["Value"] = cell;
                }
                else if (_parameterSet.RuleParameters[i].DataSource != null)
                {
                    var cell = this.dataGrid.Rows[i].Cells["Value"];
                    _parameterSet.RuleParameters[i].SetDataSource1(ref cell);
                    this.dataGrid.Rows[i].Cells["Value"] = cell;
                    try
                    {
                        // The value matching the stored display name wins. If there is none and
                        // the cell is still DBNull, the first row of the source's default view in
                        // the ValueName column is used. Errors here leave the cell unchanged.
                        var selectValue = _parameterSet.RuleParameters[i].DataSource.GetValueByDisplayName();
                        if (!string.IsNullOrEmpty(selectValue))
                        {
                            this.dataGrid.Rows[i].Cells["Value"].Value = selectValue;
                        }
                        else if (this.dataGrid.Rows[i].Cells["Value"].Value is System.DBNull)
                        {
                            this.dataGrid.Rows[i].Cells["Value"].Value = _parameterSet.RuleParameters[i].DataSource.DataTable.DefaultView[0][_parameterSet.RuleParameters[i].DataSource.ValueName];
                        }
                    }
                    catch { }
                }
            }
            // From here on, validation is forwarded to the host.
            _isLoaded = true;
        }

        private void pictureBoxGroupImage_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Combo box click handling is delegated to DgvUtils.
        /// </summary>
        private void dataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            LanmeNo.Utilities.DgvUtils.DataGridViewComboBox_CellClick(sender, e);
        }

        private void dataGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {

            if (_isLoaded)
            {
                if (ExternalCellValidating != null)
                {
                    ExternalCellValidating.Invoke(sender, e);
                }
            }
        }

        /// <summary>
        /// Having a handler attached stops the grid from showing its default error dialog for
        /// values it cannot format or parse.
        /// </summary>
        private void dataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            this.RefreshVisualisation();
        }

        /// <summary>
        /// Resolves the current row's Value text through its RuleParameter. Only when the result is
        /// a Revit ElementType is its preview drawn at the set's GetSize() size. Any exception,
        /// such as having no current cell, keeps the previous image.
        /// </summary>
        private void RefreshVisualisation()
        {
            try
            {
                if (_parameterSet.VisualisationSize != null)
                {
                    RuleParameter param = this.dataGrid.CurrentCell.OwningRow.Cells["RuleParameter"].Value
                        as RuleParameter;
                    if (!(param is null))
                    {
                        Autodesk.Revit.DB.ElementType elementType = param.GetValueObject(this.dataGrid.CurrentCell.OwningRow.Cells["Value"].Value.ToString())
                            as Autodesk.Revit.DB.ElementType;
                        if (elementType != null)
                        {
                            System.Drawing.Size size = _parameterSet.GetSize();
                            Bitmap image = (System.Drawing.Bitmap)elementType.GetPreviewImage(size);
                            System.Drawing.Image oldImage = this.pictureBoxVisualization.Image;
                            this.pictureBoxVisualization.Image = image;
                            oldImage?.Dispose();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Committing at once makes checkbox and combo changes raise CellValueChanged right away
        /// rather than on leaving the cell, which refreshes the preview while the user is still
        /// choosing. A failed commit is ignored.
        /// </summary>
        private void dataGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.dataGrid.IsCurrentCellDirty)
                {
                    this.dataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch { }
        }

        private void dataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            this.RefreshVisualisation();
        }

        /// <summary>
        /// The host receives the picture box as the sender.
        /// </summary>
        private void pictureBoxVisualization_DoubleClick(object sender, EventArgs e)
        {
            if (ExternalVisualizationDoubleClick != null)
            {
                ExternalVisualizationDoubleClick.Invoke(sender, e);
            }

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here. Images set on the picture
            // boxes are left to base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelParameterSet = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxGroupImage = new System.Windows.Forms.PictureBox();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.pictureBoxVisualization = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxData = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelParameterSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroupImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVisualization)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelParameterSet
            // 
            this.tableLayoutPanelParameterSet.ColumnCount = 3;
            this.tableLayoutPanelParameterSet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelParameterSet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelParameterSet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelParameterSet.Controls.Add(this.pictureBoxGroupImage, 0, 0);
            this.tableLayoutPanelParameterSet.Controls.Add(this.dataGrid, 1, 0);
            this.tableLayoutPanelParameterSet.Controls.Add(this.pictureBoxVisualization, 2, 0);
            this.tableLayoutPanelParameterSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelParameterSet.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelParameterSet.Name = "tableLayoutPanelParameterSet";
            this.tableLayoutPanelParameterSet.RowCount = 1;
            this.tableLayoutPanelParameterSet.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelParameterSet.Size = new System.Drawing.Size(525, 183);
            this.tableLayoutPanelParameterSet.TabIndex = 0;
            // 
            // pictureBoxGroupImage
            // 
            this.pictureBoxGroupImage.BackColor = System.Drawing.Color.White;
            this.pictureBoxGroupImage.Image = global::LanmeNo.Revit.Extentions.Properties.Resources._Blank128;
            this.pictureBoxGroupImage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxGroupImage.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxGroupImage.Name = "pictureBoxGroupImage";
            this.pictureBoxGroupImage.Size = new System.Drawing.Size(85, 123);
            this.pictureBoxGroupImage.TabIndex = 3;
            this.pictureBoxGroupImage.TabStop = false;
            this.pictureBoxGroupImage.Click += new System.EventHandler(this.pictureBoxGroupImage_Click);
            this.pictureBoxGroupImage.DoubleClick += new System.EventHandler(this.PictureBoxGroupImage_DoubleClick);
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(88, 3);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(349, 177);
            this.dataGrid.TabIndex = 4;
            this.dataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellClick);
            this.dataGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGrid_CellValidating);
            this.dataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellValueChanged);
            this.dataGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGrid_CurrentCellDirtyStateChanged);
            this.dataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGrid_DataError);
            this.dataGrid.SelectionChanged += new System.EventHandler(this.dataGrid_SelectionChanged);
            // 
            // pictureBoxVisualization
            // 
            this.pictureBoxVisualization.BackColor = System.Drawing.Color.White;
            this.pictureBoxVisualization.Image = global::LanmeNo.Revit.Extentions.Properties.Resources._Blank128;
            this.pictureBoxVisualization.Location = new System.Drawing.Point(440, 0);
            this.pictureBoxVisualization.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxVisualization.Name = "pictureBoxVisualization";
            this.pictureBoxVisualization.Size = new System.Drawing.Size(85, 123);
            this.pictureBoxVisualization.TabIndex = 5;
            this.pictureBoxVisualization.TabStop = false;
            this.pictureBoxVisualization.Visible = false;
            this.pictureBoxVisualization.DoubleClick += new System.EventHandler(this.pictureBoxVisualization_DoubleClick);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelParameterSet, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 176F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 176F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(531, 189);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // groupBoxData
            // 
            this.groupBoxData.Controls.Add(this.tableLayoutPanelMain);
            this.groupBoxData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxData.Location = new System.Drawing.Point(0, 0);
            this.groupBoxData.Name = "groupBoxData";
            this.groupBoxData.Size = new System.Drawing.Size(537, 208);
            this.groupBoxData.TabIndex = 1;
            this.groupBoxData.TabStop = false;
            this.groupBoxData.Text = "groupBoxData";
            // 
            // RuleParameterSetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBoxData);
            this.Name = "RuleParameterSetControl";
            this.Size = new System.Drawing.Size(537, 208);
            this.tableLayoutPanelParameterSet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroupImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVisualization)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.groupBoxData.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
