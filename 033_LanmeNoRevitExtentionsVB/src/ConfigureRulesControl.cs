/*
 * A WinForms control that shows rule rows in a grid next to a tree that filters them by grouping
 * fields. Init loads a RulesConfiguration, which fills the grid, and then builds the tree's root
 * node. Expanding a node adds one child for each distinct value of the next grouping field.
 * Selecting a node hides the grid rows that fail that node's combined row filter. Grid edits are
 * passed to RulesConfiguration for defaults, distribution values and row checks. The control
 * starts read-only. InitFormData must run once the control is on a form, because the F10 edit
 * toggle uses the form and caption it stores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.VB;
using System.Data;
using System.Runtime.CompilerServices;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Ac.Mui;
namespace LanmeNo.Revit.Extentions.VB
{
	class ConfigureRulesControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		internal DataGridView dgData;
		internal TreeView tvFilterData;
		internal ContextMenuStrip cmData;
		internal ToolStripMenuItem menuItemCopy;
		internal Button buttonConfigureGrouping;
		internal ToolStripMenuItem menuItemDelete;
		internal TableLayoutPanel TableLayoutPanel1;
		internal SplitContainer SplitContainer1;

		UIApplication _uiApp;
		/// <summary>
		/// Becomes true only after Init loads a configuration, so CellValueChanged ignores the
		/// edits made while the grid is being filled.
		/// </summary>
		bool _isLoaded;
		GroupingConfiguration _controlerGroupingConfiguration;
		ElementFilter filter;
		ElementFilterSelected filterSelected;
		TreeNode _mainNode;
		/// <summary>
		/// Ordered grouping field names; a tree node whose GetChildFields value is n lists the
		/// values of _groupFields[n].
		/// </summary>
		List<string> _groupFields;
		internal RulesConfiguration RulesConfiguration;
		internal enum ControlEditMode
		{
			Edit=0x1,
			ReadOnly=0x2
		}
		/// <summary>
		/// Starts as ReadOnly; only the F10 key in the grid changes it.
		/// </summary>
		internal ControlEditMode EditMode;

		Form _parentForm;
		string _parentFormCaption;
		string _editModePostfix;

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			dgData = new DataGridView();
			cmData = new ContextMenuStrip(components);
			menuItemCopy = new ToolStripMenuItem();
			menuItemDelete = new ToolStripMenuItem();
			tvFilterData = new TreeView();
			buttonConfigureGrouping = new Button();
			TableLayoutPanel1 = new TableLayoutPanel();
			SplitContainer1 = new SplitContainer();
			((System.ComponentModel.ISupportInitialize)dgData).BeginInit();
			cmData.SuspendLayout();
			TableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)SplitContainer1).BeginInit();
			SplitContainer1.Panel1.SuspendLayout();
			SplitContainer1.Panel2.SuspendLayout();
			SplitContainer1.SuspendLayout();
			SuspendLayout();
			// dgData
			dgData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgData.ContextMenuStrip = cmData;
			dgData.Dock = DockStyle.Fill;
			dgData.Location = new System.Drawing.Point(0, 3);
			dgData.Name = "dgData";
			dgData.Size = new System.Drawing.Size(340, 295);
			dgData.TabIndex = 0;
			dgData.CellValueChanged += dgData_CellValueChanged;
			dgData.DataError += dgData_DataError;
			dgData.RowsAdded += dgData_RowsAdded;
			dgData.RowValidating += dgData_RowValidating;
			dgData.KeyUp += dgData_KeyUp;
			// cmData
			cmData.Items.AddRange(new ToolStripItem[] { menuItemCopy, menuItemDelete });
			cmData.Name = "cmData";
			cmData.Size = new System.Drawing.Size(154, 70);
			cmData.Opening += cmData_Opening;
			// menuItemCopy
			menuItemCopy.Name = "menuItemCopy";
			menuItemCopy.Size = new System.Drawing.Size(153, 22);
			menuItemCopy.Text = "menuItemCopy";
			menuItemCopy.Click += miCopy_Click;
			// menuItemDelete
			menuItemDelete.Name = "menuItemDelete";
			menuItemDelete.Size = new System.Drawing.Size(153, 22);
			menuItemDelete.Text = "menuItemDelete";
			menuItemDelete.Click += miDelete_Click;
			// tvFilterData
			tvFilterData.Dock = DockStyle.Fill;
			tvFilterData.Location = new System.Drawing.Point(3, 3);
			tvFilterData.Name = "tvFilterData";
			tvFilterData.Size = new System.Drawing.Size(194, 263);
			tvFilterData.TabIndex = 1;
			tvFilterData.AfterSelect += tvFilterData_AfterSelect;
			tvFilterData.BeforeExpand += tvFilterData_BeforeExpand;
			// buttonConfigureGrouping
			buttonConfigureGrouping.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonConfigureGrouping.AutoSize = true;
			buttonConfigureGrouping.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonConfigureGrouping.Location = new System.Drawing.Point(3, 272);
			buttonConfigureGrouping.MinimumSize = new System.Drawing.Size(70, 23);
			buttonConfigureGrouping.Name = "buttonConfigureGrouping";
			buttonConfigureGrouping.Size = new System.Drawing.Size(108, 23);
			buttonConfigureGrouping.TabIndex = 2;
			buttonConfigureGrouping.Text = "Configure Grouping";
			buttonConfigureGrouping.UseVisualStyleBackColor = true;
			buttonConfigureGrouping.Click += btConfigureGrouping_Click;
			// TableLayoutPanel1
			TableLayoutPanel1.AutoSize = true;
			TableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel1.ColumnCount = 1;
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel1.Controls.Add(buttonConfigureGrouping, 0, 1);
			TableLayoutPanel1.Controls.Add(tvFilterData, 0, 0);
			TableLayoutPanel1.Dock = DockStyle.Fill;
			TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			TableLayoutPanel1.Name = "TableLayoutPanel1";
			TableLayoutPanel1.RowCount = 2;
			TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			TableLayoutPanel1.RowStyles.Add(new RowStyle());
			TableLayoutPanel1.Size = new System.Drawing.Size(200, 298);
			TableLayoutPanel1.TabIndex = 3;
			// SplitContainer1
			SplitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			SplitContainer1.FixedPanel = FixedPanel.Panel1;
			SplitContainer1.Location = new System.Drawing.Point(0, 3);
			SplitContainer1.Name = "SplitContainer1";
			SplitContainer1.Panel1.Controls.Add(TableLayoutPanel1);
			SplitContainer1.Panel2.Controls.Add(dgData);
			SplitContainer1.Panel2.Padding = new Padding(0, 3, 0, 0);
			SplitContainer1.Size = new System.Drawing.Size(544, 298);
			SplitContainer1.SplitterDistance = 200;
			SplitContainer1.TabIndex = 4;
			// ConfigureRulesControl
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(SplitContainer1);
			Name = "ConfigureRulesControl";
			Size = new System.Drawing.Size(547, 304);
			((System.ComponentModel.ISupportInitialize)dgData).EndInit();
			cmData.ResumeLayout(false);
			TableLayoutPanel1.ResumeLayout(false);
			TableLayoutPanel1.PerformLayout();
			SplitContainer1.Panel1.ResumeLayout(false);
			SplitContainer1.Panel1.PerformLayout();
			SplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)SplitContainer1).EndInit();
			SplitContainer1.ResumeLayout(false);
			ResumeLayout(false);
		}

		public ConfigureRulesControl()
		{
			_isLoaded = false;
			EditMode = ControlEditMode.ReadOnly;
			InitializeComponent();
			if (!DesignMode)
			{
				Localization.SetControlsText(this);
				
			}

		}
		public void Init(UIApplication uiApp, string CoreLIBRARY_LOCATION, string fileName = null)
		{
			_isLoaded = false;
			// Clears columns as well as rows, so a repeated Init rebuilds the grid from scratch
			// before SetDataSource.
			dgData.Rows.Clear();
			dgData.Columns.Clear();
			_uiApp = uiApp;
			RulesConfiguration = RulesConfiguration.init(_uiApp, CoreLIBRARY_LOCATION, fileName);
			// If no configuration is returned, the grid stays empty, the tree is not built and
			// _isLoaded stays false.
			if (RulesConfiguration != null)
			{
			  RulesConfiguration.SetDataSource(ref dgData);
				// initFilter true creates a fresh GroupingConfiguration, so filter is set before
				// InitFilterGroups reads its selected fields.
				InitFilterGroups(initFilter: true);
				SetMultilanguage();
				_isLoaded = true;
			}
		}
		public void InitFormData()
		{
			// Stores the parent form and its current caption, which the F10 toggle later appends
			// to and restores.
			_parentForm = this.FindForm();
			_parentFormCaption = _parentForm.Text;
			_editModePostfix = Localization.GetString("labelEditMode");
			dgData.ReadOnly = true;

		}
		private void SetMultilanguage()
		{
			menuItemCopy.Text = Localization.GetString("menuItemCopy");
			menuItemDelete.Text = Localization.GetString("menuItemDelete");
		}
		internal void SaveData()
		{
			RulesConfiguration.Serialize(dgData , null);
		}
		internal void SaveData(string fileName)
		{
			RulesConfiguration.Serialize(dgData , fileName);
		}


	private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			

			if (_isLoaded)
			{
				try
				{
					// Only edits in the DistributionBy column are forwarded; the row is passed by
					// ref to SetDistributionBy.
					if (dgData.Columns[e.ColumnIndex].Name == "DistributionBy")
					{
						DataGridViewRow row = dgData.Rows[e.RowIndex];
						RulesConfiguration.SetDistributionBy(ref row);
					}
				}
				catch (Exception ex)
				{
					// Any exception is recorded and then cleared, so a failed update leaves the
					// edited value as it is.
					ProjectData.SetProjectError(ex);
					Exception ep = ex;
					ProjectData.ClearProjectError();
				}
			}
		}

		private void dgData_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		private void dgData_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			// Defaults go to the row just before the added one: rows added at index 5 set defaults
			// on row 4. Nothing happens when the added row is at index 0.
			if (e.RowIndex > 0)
			{
			  
				DataGridViewRow row = dgData.Rows[checked(e.RowIndex - 1)];
				RulesConfiguration.SetDefaultValues(ref row);
			}
		}

		private void dgData_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			try
			{
				// The new-row placeholder is skipped; when CheckRow returns false, validation is
				// cancelled and focus stays in the row.
				if (!dgData.Rows[e.RowIndex].IsNewRow)
				{
					e.Cancel = !RulesConfiguration.CheckRow(dgData.Rows[e.RowIndex]);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ep = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void miCopy_Click(object sender, System.EventArgs e)
		{
			if (dgData.SelectedRows.Count == 1)
			{
				RulesConfiguration.CopyRow(dgData.SelectedRows[0]);
			}
		}

		private void cmData_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Copy needs exactly one selected row and Delete needs at least one; ReadOnly mode
			// then disables both.
			if (dgData.SelectedRows.Count == 1)
			{
				menuItemCopy.Enabled = true;
			}
			else
			{
				menuItemCopy.Enabled = false;
			}

			if (dgData.SelectedRows.Count > 0)
			{
				menuItemDelete.Enabled = true;
			}
			else
			{
				menuItemDelete.Enabled = false;
			}
			if (EditMode == ConfigureRulesControl.ControlEditMode.ReadOnly)
			{
				menuItemCopy.Enabled = false;
				menuItemDelete.Enabled = false;
			}
		}
       
		private void btConfigureGrouping_Click(object sender, System.EventArgs e)
		{
			
			string Caption = this.Text;

			// Reads the filter again from a new GroupingConfiguration, so the dialog starts from
			// the current grouping setup.
			_controlerGroupingConfiguration = new GroupingConfiguration();
		  _controlerGroupingConfiguration.GetFilter(out filter, out filterSelected);
			UtilitiesVB.SetCaptions(ref filter);
			LanmeNo.Revit.Extentions.Forms.FormConfgirueFilter frm =new LanmeNo.Revit.Extentions.Forms.FormConfgirueFilter(filter , filterSelected , buttonConfigureGrouping.Text);
		 
			frm.ShowDialog();
			if (frm.DialogResult == DialogResult.OK)
			{
				// Only OK rebuilds the tree, reusing the filter objects that were passed to the
				// dialog.
				InitFilterGroups(initFilter: false);
			}
			frm.Dispose();

			this.Text = Caption;
		}
		private void InitFilterGroups(bool initFilter)
		{
			string CurrentCaption = Text;
			if (initFilter)
			{
				_controlerGroupingConfiguration = new GroupingConfiguration();
				_controlerGroupingConfiguration.GetFilter(out filter, out filterSelected);
			}

			// Shows every row first, because the rebuilt tree has no selected node whose filter
			// still applies.
			MyBid.SetAllRowsVisibe(ref dgData, true);
			_groupFields = filter.DeserializeSelected().Fields;

			tvFilterData.Nodes.Clear();

			_mainNode = tvFilterData.Nodes.Add(Ac.Mui.Localization.GetString("labelRules"));
			object x =""; 
			// The root carries an empty Filter command and GetChildFields 0; x is passed by ref
			// and then set to 0 for the second command.
			TreeViewNodeCommands cm = new TreeViewNodeCommands(TreeViewNodeCommandType.Filter, ref x);
			x = 0;
			cm.AddCommand(TreeViewNodeCommandType.GetChildFields, ref x);
			_mainNode.Tag = cm;
			// Placeholder child so the root shows an expand arrow; Expand raises BeforeExpand,
			// which replaces it with level-0 values.
			_mainNode.Nodes.Add("******");
			_mainNode.Expand();

			Text = CurrentCaption;

		}

		private void miDelete_Click(object sender, System.EventArgs e)
		{
			// Indexes are sorted in descending order so each removal leaves the lower indexes
			// valid. With rows 2 and 5 selected, row 5 goes first; removing 2 first would shift
			// row 5 to 4.
			DataTable dt = new DataTable();
			dt.Columns.Add("index", typeof(int));
	
			foreach (DataGridViewRow drw in dgData.SelectedRows)
			{
				dt.Rows.Add(new object[] {drw.Index });
			}

			DataView dv = new DataView(
				dt, "", "index desc", DataViewRowState.CurrentRows);
			foreach (dynamic i in dv)
			{
				dgData.Rows.RemoveAt(i["index"]);
			}
		}
		private void tvFilterData_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode N = e.Node;
			if (N.Tag != null)
			{
				if (N.Tag is TreeViewNodeCommands)
				{
					var cmd = (TreeViewNodeCommands)N.Tag;
					if (cmd.Commands != null)
					{
						foreach (var c in cmd.Commands)
						{
							if (c.Type == TreeViewNodeCommandType.Filter)
							{
								// The __RowIndex column of the built table maps each filtered row
								// back to its grid row. The root's empty filter matches every row.
								DataTable dt = RulesConfiguration.ToDataTable(dgData);
								dt.DefaultView.RowFilter = Conversions.ToString(c.Value);
								try
								{
									MyBid.SetAllRowsVisibe(ref dgData, false);
									foreach (dynamic row in dt.DefaultView)
									{
										dgData.Rows[row["__RowIndex"]].Visible = true;
									}
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									Exception ep = ex;
									ProjectData.ClearProjectError();
								}

							}
						}
					}
				}
			}
		}
		private void tvFilterData_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
		    TreeNode N = e.Node;
			if (N.Tag != null)
			{
				if (N.Tag is TreeViewNodeCommands)
				{
					var cmd = (TreeViewNodeCommands)N.Tag;
					if (cmd.Commands != null)
					{
						string filter = "";
						TreeViewNodeCommand c = cmd.GetCommand(TreeViewNodeCommandType.Filter);
						if (c != null) { filter = Conversions.ToString(c.Value); }

						c = cmd.GetCommand(TreeViewNodeCommandType.GetChildFields);
						if (c != null)
						{

							// The DataView limits rows to those matching the parent node's
							// combined filter before distinct values are taken.
							DataTable dt = RulesConfiguration.ToDataTable(dgData);

	
								DataView dv = new DataView(
									dt, filter, "", DataViewRowState.CurrentRows);

							N.Nodes.Clear();

							// Level index taken from the node's GetChildFields value: 0 for the
							// root, one more for each level down.
							int index = Conversions.ToInteger(c.Value);
							string fieldName = _groupFields[index];

							// ToTable with distinct true yields one row for each distinct value of
							// the grouping field.
							dt = dv.ToTable(true , new string[] { fieldName });

							foreach (DataRow cc in dt.Rows)
							{
								string dtRowFilter = MyDataSet.GetString4RowFilter(fieldName, RuntimeHelpers.GetObjectValue(cc[fieldName]));
								dv.RowFilter = dtRowFilter;
								// Null or empty values get no child node.
								if (!string.IsNullOrEmpty(Conversions.ToString(cc[fieldName])))
								{
									string NodeText = Conversions.ToString(cc[fieldName]);
									string filterText = filter;

									// Child filters join the parent filter with AND, so a node at
									// depth 2 filters on both of its ancestors' values.
									if (filterText != "")
									{
										filterText += " AND ";
									}
									filterText += dtRowFilter;

									TreeNode ChildNode = N.Nodes.Add(NodeText);
									object commandValue = filterText;
									TreeViewNodeCommands TreeCommand = new  TreeViewNodeCommands(TreeViewNodeCommandType.Filter, ref commandValue);
									filterText = Conversions.ToString(commandValue);

									// Fields other than the last get the next index and a
									// placeholder child; the last field's nodes are marked
									// IsLastLevel and cannot expand.
									if (index < checked(_groupFields.Count - 1))
									{
										commandValue = checked(index + 1);
										TreeCommand.AddCommand(TreeViewNodeCommandType.GetChildFields, ref commandValue);
										ChildNode.Nodes.Add("*****");
									}
									else
									{
										commandValue = true;
										TreeCommand.AddCommand(TreeViewNodeCommandType.IsLastLevel, ref commandValue);
									}
									ChildNode.Tag = TreeCommand;
								}
							}
							// Removing GetChildFields means later expansions keep the existing
							// children; the Filter command stays for AfterSelect.
							cmd.RemoveCommand(c);
						}
					}
				}
			}
		}

		private void dgData_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
            {
				// F10 toggles the mode. Edit mode appends " : " and the localized label to the
				// saved caption, and read-only mode restores the saved caption.
				case System.Windows.Forms.Keys.F10:
					switch (EditMode)
					{
						case ControlEditMode.Edit:
							EditMode = ControlEditMode.ReadOnly;
							_parentForm.Text = _parentFormCaption;
							dgData.ReadOnly = true;
							break;
						case ControlEditMode.ReadOnly:
							EditMode = ControlEditMode.Edit; 
							_parentForm.Text = _parentFormCaption + " : " + _editModePostfix;
							dgData.ReadOnly = false;
							break;
					}
					break;
			}
                
		}
	}
}
