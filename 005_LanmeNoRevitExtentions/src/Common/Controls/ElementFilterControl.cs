/*
 * Lets the user pick and order the fields shown by an element filter, narrowed by checkable
 * groups. Init fills the fields list with the previously chosen fields first, checked, then the
 * rest, and fills the groups list the same way. While it does so, _isLoaded stays false, so check
 * events raised during filling skip refreshing. Checking a group rebuilds the fields list through
 * RefreshFieldData. Once the groups list has been clicked, it also reorders the fields by each
 * field's default order within the checked groups. The move buttons reorder the selected fields,
 * and OK hands both lists to _filter.SerializeSelected before closing the form.
 */
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class ElementFilterControl : UserControl
    {
        /// <summary>
        /// Source of all fields and groups; set by Init and read by every refresh and by OK.
        /// </summary>
        private ElementFilter _filter;
        /// <summary>
        /// Prior selection passed to Init; it is only read here, so GetElementFilterSelected
        /// returns it unchanged whatever the user does.
        /// </summary>
        private ElementFilterSelected _filterSelected;
        /// <summary>
        /// False while Init fills the lists; the check handlers test it so that events raised
        /// during filling neither refresh the fields list nor select rows.
        /// </summary>
        private bool _isLoaded;
        private IContainer components;
        internal ListView listViewFields;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel1;
        internal ListView listViewGroups;
        internal Panel bottomnPanel;
        private Button buttonOK;
        private Button buttonMoveDown;
        private Button buttonMoveUp;
        private ColumnHeader columnHeader1;
        private Button buttonCancel;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Starts true and is reset on Load. The first click on the groups list sets it false, and
        /// only Load sets it back, so from then on every group check change also reorders the
        /// fields.
        /// </summary>
        private bool _sys = true;


        public ElementFilterControl()
        {
            this.InitializeComponent();
            if (!this.DesignMode)
                Ac.Mui.Localization.SetControlsText(this);
        }

        public ElementFilterSelected GetElementFilterSelected { get { return _filterSelected; } }

        /// <summary>
        /// Must be called before the control is used, since every handler reads _filter and
        /// _filterSelected, which stay null until then; calling it again clears and refills both
        /// lists.
        /// </summary>
        public void Init(ElementFilter filter, ElementFilterSelected filterSelected)
        {
            _isLoaded = false;
            _filterSelected = filterSelected;
            _filter = filter;

            listViewFields.Items.Clear();
            listViewGroups.Items.Clear();

            //ObjectAttributes and fields
            foreach (string f in filterSelected.Fields)
            {
                // Previously chosen names come first, in their saved order and checked; names the
                // filter no longer knows are skipped.
                Field field = filter.GetField(f);
                if (field != null)
                {
                    AddNewField(field, true);
                }
            }
            // The remaining filter fields follow unchecked, in the filter's order, and
            // ContainsField keeps an already added field from appearing twice. Example: saved [C,
            // A] with filter fields [A, B, C] gives C and A checked, then B unchecked.
            foreach (Field field in _filter.Fields)
            {
                if (!ContainsField(field.Name))
                {
                    AddNewField(field, false);
                }
            }

            //Groups
            foreach (string g in filterSelected.Groups)
            {
                // Saved groups are added checked, in saved order; Tag holds the group name and
                // Text is localized by mlCode with Name as the fallback.
                Group group = filter.GetGroup(g);
                if (group == null) continue;
                ListViewItem item = new ListViewItem();
                item.Text = Ac.Mui.Localization.GetString(group.mlCode, group.Name);
                item.Tag = group.Name;
                item.Checked = true;
                listViewGroups.Items.Add(item);
            }

            // With no saved groups, the groups list is hidden and its height is added to the
            // splitter distance so the fields list takes the freed space; the unchecked groups
            // below are still added to the hidden list.
            if (filterSelected.Groups.Count == 0)
            {
                var heightList = listViewGroups.Height;
                listViewGroups.Visible = false;

                splitContainer1.SplitterDistance += heightList;
            }

            // Remaining groups are appended unchecked; a null group collection adds nothing.
            if (_filter.Groups != null)
            {
                foreach (Group group in _filter.Groups)
                {
                    if (!this.ContainsGroup(group.Name))
                    {
                        ListViewItem item = new ListViewItem();
                        item.Text = Ac.Mui.Localization.GetString(group.mlCode, group.Name);
                        item.Tag = group.Name;
                        listViewGroups.Items.Add(item);
                    }
                }
            }
            // No row is selected right after refilling, so both move buttons end disabled.
            this.SetMoveButtons();
            // Set last so that only later, user-driven check changes refresh the fields list.
            _isLoaded = true;
        }

        /// <summary>
        /// Display text prefers Caption, then mlCode localized with Name as fallback, then Name
        /// itself. Tag always holds Name, which ContainsField and every lookup in _filter use as
        /// the field's identity.
        /// </summary>
        private void AddNewField(Field field, bool itemChecked)
        {
            ListViewItem item = new ListViewItem();
            string mlstr = field.Name;
            if (!string.IsNullOrEmpty(field.Caption))
            {
                mlstr = field.Caption;
            }
            else if (!string.IsNullOrEmpty(field.mlCode))
            {
                mlstr = Ac.Mui.Localization.GetString(field.mlCode, field.Name);
            }

            item.Text = mlstr;
            item.Tag = field.Name;
            item.Checked = itemChecked;
            listViewFields.Items.Add(item);
        }
        /// <summary>
        /// Linear scan matching each row's Tag against a field name; Init and RefreshFieldData use
        /// it to avoid duplicate rows.
        /// </summary>
        private bool ContainsField(string name)
        {
            foreach (ListViewItem item in listViewFields.Items)
            {
                if (item.Tag as string == name)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same scan over the groups list, used by Init to skip groups already added as saved.
        /// </summary>
        private bool ContainsGroup(string name)
        {
            foreach (ListViewItem item in listViewGroups.Items)
            {
                if ((item.Tag as string) == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs on each group check change. After loading, it first rebuilds the fields list; once
        /// the groups list has been clicked, it also reorders the fields.
        /// </summary>
        private void listViewGroups_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_isLoaded)
            {
                this.RefreshFieldData();
            }
            if (!_sys)
            {
                // block for sorting listViewFields when more than 1 listViewGropus item is checked

                // Checked group names in list order; this order decides which group's default
                // order a field gets.
                List<string> groups = new List<string>();
                foreach (ListViewItem g in listViewGroups.Items)
                {
                    if (g.Checked)
                    {
                        groups.Add(g.Tag as string);
                    }
                }
                // Each entry wraps an existing row together with its current index, its default
                // order within the group and its check state.
                List<ListViewFieldsOrderListClass> virtualListView = new List<ListViewFieldsOrderListClass>();
                foreach (string group in groups)
                {
                    foreach (ListViewItem field in listViewFields.Items)
                    {
                        foreach (var filterField in _filter.Fields)
                        {
                            if (filterField.Name == field.Tag.ToString())
                            {
                                for (int i = 0; i < filterField.GroupCollection.Count; i++)
                                {
                                    // For each checked group, each row whose field belongs to that
                                    // group gets one entry, using the orderIndexInGroup recorded
                                    // for that group. A field in the group but without a matching
                                    // fieldOrderIndex entry gets none.
                                    if (filterField.GroupCollection[i] == group)
                                    {
                                        int indexCheckedGroupItem = field.Index;
                                        ListViewItem fileldItem = field;
                                        for (int j = 0; j < filterField.fieldOrderIndex.Count; j++)
                                        {
                                            if (filterField.fieldOrderIndex[j].fieldGroupAppearance == group)
                                            {
                                                int defaultOrderIndexInGroup = filterField.fieldOrderIndex[j].orderIndexInGroup;

                                                ListViewFieldsOrderListClass fieldToVirtualListView = new ListViewFieldsOrderListClass(fileldItem, indexCheckedGroupItem,defaultOrderIndexInGroup, field.Checked);
                                                bool f = false;
                                                // A field in several checked groups keeps only its
                                                // first entry. Example: with groups A then B
                                                // checked, field X with order 2 in A and 0 in B gets
                                                // one entry with order 2.
                                                foreach (var item in virtualListView) if (item.clone == field) f = true;
                                                if (f)
                                                    break;
                                                virtualListView.Add(fieldToVirtualListView);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The comparer sets the final row order from the entry data.
                virtualListView.Sort(new ListViewItemSorterForDefaultIndexes());

                // With no entries, such as when no group is checked, the list stays as
                // RefreshFieldData built it; otherwise rows without an entry follow the sorted
                // rows in their current order.
                List<ListViewItem> unordered = new List<ListViewItem>();
                foreach (ListViewItem row in listViewFields.Items) if (!virtualListView.Any(t => t.clone == row)) unordered.Add(row);
                if (virtualListView.Count > 0) listViewFields.Items.Clear();
                // The same ListViewItem objects are re-added, keeping their check states and Tags;
                // clearing first is needed because an item still in the list cannot be added
                // again.
                foreach (var triplet in virtualListView) listViewFields.Items.Add(triplet.clone);
                if (virtualListView.Count > 0) foreach (ListViewItem row in unordered) listViewFields.Items.Add(row);
            }
        }
        /// <summary>
        /// Narrows the fields list to the checked groups. It drops rows via RemoveNotChecked,
        /// appends the missing fields of the checked groups (or of all groups when none is
        /// checked), then re-checks names from the prior selection. Appended rows go to the end,
        /// unchecked.
        /// </summary>
        private void RefreshFieldData()
        {
            // remove fields where the 'group' property is not selected
            RemoveNotChecked();

            List<string> groups = new List<string>();
            foreach (ListViewItem g in listViewGroups.Items)
            {
                if (g.Checked)
                {
                    groups.Add(g.Tag as string);
                }
            }

            // add all fields
            if (groups.Count == 0)
            {
                // With no group checked, every filter field is offered again.
                foreach (Field field in _filter.Fields)
                {
                    if (!this.ContainsField(field.Name))
                    {
                        // Re-added rows take their text the same way as in AddNewField.
                        AddNewField(field, false);
                    }
                }
            }
            else
            {
                foreach (string group in groups)
                {
                    foreach (Field field in _filter.Fields)
                    {
                        for (int i = 0; i < field.GroupCollection.Count; i++)
                        {
                            // A field listed under several checked groups is added once, since
                            // ContainsField finds the first copy.
                            if (field.GroupCollection[i] == group && !this.ContainsField(field.Name))
                            {
                                AddNewField(field, false);
                            }
                        }
                    }
                }
            }

            // check fields that are still selected
            foreach (string name in _filterSelected.Fields)
            {
                // Rows named in the prior selection are checked again, even ones the user had
                // unchecked before the refresh removed and re-added them.
                foreach (ListViewItem item in listViewFields.Items)
                {
                    if (!item.Checked && item.Tag.ToString() == name)
                    {
                        item.Checked = true;
                    }
                }
            }
        }
        /// <summary>
        /// Removes unchecked rows. Checked rows stay when no group is checked; otherwise they are
        /// tested against the field's GroupCollection for each checked group.
        /// </summary>
        private void RemoveNotChecked()
        {
            foreach (ListViewItem item in listViewFields.Items)
            {
                if (!item.Checked)
                {
                    listViewFields.Items.Remove(item);
                }
                else
                {
                    List<string> groups = new List<string>();
                    foreach (ListViewItem g in listViewGroups.Items)
                    {
                        if (g.Checked)
                        {
                            groups.Add(g.Tag as string);
                        }
                    }
                    if (groups.Count > 0)
                    {
                        bool fieldKnown = false;
                        bool fieldFoundInGroup = false;
                        foreach (string group in groups)
                        {
                            foreach (Field field in _filter.Fields)
                            {
                                if (field.Name == item.Tag.ToString())
                                {
                                    fieldKnown = true;
                                    if (field.GroupCollection.Count > 0)
                                        for (int i = 0; i < field.GroupCollection.Count; i++)
                                        {
                                            if (field.GroupCollection[i] == group)
                                                fieldFoundInGroup = true;
                                        }
                                }
                            }
                        }
                        if (fieldKnown && !fieldFoundInGroup)
                            listViewFields.Items.Remove(item);
                    }
                }
            }
        }

        ///<summary>
        ///Move up listViewFields item
        ///</summary>
        private void btMoveUp_Click(object sender, System.EventArgs e)
        {
            // Selected rows are taken in ascending index order, so a block of adjacent selected
            // rows moves up together. Example: rows 2 and 3 selected become rows 1 and 2, still
            // selected.
            foreach (ListViewItem item in listViewFields.SelectedItems)
            {
                // The top row cannot move; SetMoveButtons already disables the button when any
                // selected row is at the top.
                if (item.Index > 0)
                {
                    int index = item.Index;
                    ListViewItem ii = item;
                    listViewFields.Items.RemoveAt(index);
                    // Removing a row clears its selection, so the inserted row is reselected to
                    // stay the move target.
                    listViewFields.Items.Insert(index - 1, ii).Selected = true;
                }
            }
            this.SetMoveButtons();
        }

        ///<summary>
        ///Move down listViewFields item
        ///</summary>
        private void btMoveDown_Click(object sender, System.EventArgs e)
        {
            // Walks the selection from the bottom up so each row moves into a slot not held by
            // another selected row. Example: in five rows, rows 1 and 2 selected become rows 2 and
            // 3.
            for (int i = listViewFields.SelectedItems.Count - 1; i >= 0; i += -1)
            {
                ListViewItem item = listViewFields.SelectedItems[i];
                if (item.Index < listViewFields.Items.Count - 1)
                {
                    int index = item.Index;
                    ListViewItem ii = item;
                    listViewFields.Items.RemoveAt(index);
                    listViewFields.Items.Insert(index + 1, ii).Selected = true;
                }
            }
            this.SetMoveButtons();
        }

        ///<summary>
        ///Set properties list move buttons
        ///</summary>
        private void SetMoveButtons()
        {
            // Both buttons start enabled and are both turned off for an empty selection, or turned
            // off one at a time when any selected row touches the top or bottom.
            buttonMoveUp.Enabled = true;
            buttonMoveDown.Enabled = true;
            if (listViewFields.SelectedItems.Count == 0)
            {
                buttonMoveUp.Enabled = false;
                buttonMoveDown.Enabled = false;
                return;
            }
            foreach (ListViewItem item in listViewFields.SelectedItems)
            {
                if (item.Index == 0)
                {
                    buttonMoveUp.Enabled = false;
                }
                if (item.Index == listViewFields.Items.Count - 1)
                {
                    buttonMoveDown.Enabled = false;
                }
            }
        }

        ///<summary>
        ///OK - close form 
        ///</summary>
        private void btOK_Click(object sender, System.EventArgs e)
        {
            // Both lists are handed over as displayed, with their order, checks and Tags, before
            // the host form is closed with an OK result.
            _filter.SerializeSelected(listViewFields, listViewGroups);
            Form form = this.FindForm();
            form.DialogResult = DialogResult.OK;
            form.Close();
        }

        ///<summary>
        ///Set move buttons on item selected
        ///</summary>
        private void listViewFields_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.SetMoveButtons();
        }

        ///<summary>
        ///Fixing issue with item deselected on rightclick context menu
        ///</summary>
        private void listViewFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the check state changes, so CurrentValue is the old state.
            // All selection is cleared, and a row being checked becomes the only selected row,
            // making it the move target; unchecking leaves nothing selected, and during Init
            // nothing is selected.
            foreach (ListViewItem item in listViewFields.SelectedItems)
            {
                item.Selected = false;
            }
            if (e.CurrentValue == CheckState.Unchecked)
            {
                if (_isLoaded)
                {
                    listViewFields.Items[e.Index].Selected = true;
                }
            }
        }

        private void ElementFilterControl_Load(object sender, EventArgs e)
        {
            // Resets the flag so reordering waits for a click on the groups list after load.
            _sys = true;
        }
        private void listViewGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void listViewGroups_Click(object sender, EventArgs e)
        {
            // Any click on the groups list turns on reordering in listViewGroups_ItemChecked for
            // the rest of the control's life.
            _sys = false;
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling SerializeSelected, so nothing chosen here is serialized.
            Form form = this.FindForm();
            form.Close();
        }

        private void bottomnPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a horizontal split with the fields list on top. The bottom panel
        /// keeps a fixed size when the control resizes and holds the groups list above a two-by-two
        /// grid of move, OK and Cancel buttons. This method also wires every event handler used
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewFields = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.listViewGroups = new ListView();
            this.bottomnPanel = new Panel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.buttonMoveUp = new Button();
            this.buttonCancel = new Button();
            this.buttonMoveDown = new Button();
            this.buttonOK = new Button();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.bottomnPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewFields
            // 
            this.listViewFields.CheckBoxes = true;
            this.listViewFields.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            this.listViewFields.Dock = DockStyle.Fill;
            this.listViewFields.FullRowSelect = true;
            this.listViewFields.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewFields.HideSelection = false;
            this.listViewFields.Location = new Point(3, 3);
            this.listViewFields.Name = "listViewFields";
            this.listViewFields.Size = new Size(155, 199);
            this.listViewFields.TabIndex = 4;
            this.listViewFields.UseCompatibleStateImageBehavior = false;
            this.listViewFields.View = View.Details;
            this.listViewFields.ItemCheck += new ItemCheckEventHandler(this.listViewFields_ItemCheck);
            this.listViewFields.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.listViewFields_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 150;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel3);
            this.splitContainer1.Panel1.RightToLeft = RightToLeft.No;
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel2.RightToLeft = RightToLeft.No;
            this.splitContainer1.Size = new Size(161, 394);
            this.splitContainer1.SplitterDistance = 205;
            this.splitContainer1.TabIndex = 6;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.listViewGroups, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.bottomnPanel, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(161, 185);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // listViewGroups
            // 
            this.listViewGroups.CheckBoxes = true;
            this.listViewGroups.Dock = DockStyle.Fill;
            this.listViewGroups.FullRowSelect = true;
            this.listViewGroups.HideSelection = false;
            this.listViewGroups.Location = new Point(3, 3);
            this.listViewGroups.Name = "listViewGroups";
            this.listViewGroups.Size = new Size(155, 121);
            this.listViewGroups.TabIndex = 4;
            this.listViewGroups.UseCompatibleStateImageBehavior = false;
            this.listViewGroups.View = View.List;
            this.listViewGroups.ItemChecked += new ItemCheckedEventHandler(this.listViewGroups_ItemChecked);
            this.listViewGroups.SelectedIndexChanged += new EventHandler(this.listViewGroups_SelectedIndexChanged);
            this.listViewGroups.Click += new EventHandler(this.listViewGroups_Click);
            // 
            // bottomnPanel
            // 
            this.bottomnPanel.Anchor = AnchorStyles.Bottom;
            this.bottomnPanel.AutoSize = true;
            this.bottomnPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.bottomnPanel.Controls.Add(this.tableLayoutPanel2);
            this.bottomnPanel.Location = new Point(0, 127);
            this.bottomnPanel.Margin = new Padding(0);
            this.bottomnPanel.Name = "bottomnPanel";
            this.bottomnPanel.Size = new Size(161, 58);
            this.bottomnPanel.TabIndex = 5;
            this.bottomnPanel.Paint += new PaintEventHandler(this.bottomnPanel_Paint);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.buttonMoveUp, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonCancel, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.buttonMoveDown, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonOK, 0, 1);
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.Size = new Size(162, 58);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Location = new Point(3, 3);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new Size(75, 23);
            this.buttonMoveUp.TabIndex = 0;
            this.buttonMoveUp.Text = "btMoveUp";
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new EventHandler(this.btMoveUp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(84, 32);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Location = new Point(84, 3);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new Size(75, 23);
            this.buttonMoveDown.TabIndex = 0;
            this.buttonMoveDown.Text = "btMoveDown";
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new EventHandler(this.btMoveDown_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(3, 32);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.btOK_Click);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.listViewFields, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new Size(161, 205);
            this.tableLayoutPanel3.TabIndex = 5;
            // 
            // ElementFilterControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new Padding(3, 3, 3, 0);
            this.Name = "ElementFilterControl";
            this.Size = new Size(161, 394);
            this.Load += new EventHandler(this.ElementFilterControl_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.bottomnPanel.ResumeLayout(false);
            this.bottomnPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
