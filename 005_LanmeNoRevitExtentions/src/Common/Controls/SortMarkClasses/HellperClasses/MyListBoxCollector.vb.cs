/*
 * Lets a user move items between an alphabetically sorted list of available items and an ordered
 * list of selected items, using the buttons or a double-click, and reorder the selected list.
 * AllItems holds the full set, and RefreshAvailable rebuilds the available list as AllItems minus
 * whatever the selected list contains, so both collection setters end by calling it. Every add,
 * remove or move re-runs the button refresh. When the control is an SMParameterCollector with
 * HaveToleration, that refresh also builds a tolerance row once and shows it only while a
 * model-line parameter is selected. Edits in that row are passed to the config of the hosting
 * FormSortMark, but only after that form has loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// Two-list picker whose events tell the host when membership or order of the selected list has
    /// changed.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class MyListBoxCollector : UserControl
    {

        public delegate void ItemsChangedEventHandler();
        /// <summary>
        /// Raised after ItemsAdd and ItemsRemove, once both lists and their button states have been
        /// updated.
        /// </summary>
        public event ItemsChangedEventHandler ItemsChanged;


        public delegate void ItemsOrderChangedEventHandler();
        /// <summary>
        /// Raised after every move up or down, even when no item could actually move.
        /// </summary>
        public event ItemsOrderChangedEventHandler ItemsOrderChanged;

        /// <summary>
        /// The tolerance controls stay null until RefreshButtonsSelected first runs on an
        /// SMParameterCollector whose HaveToleration is true, and that method creates them.
        /// </summary>
        public TextBox tbTolerance;
        public CheckBox cbToleranceMethodLevel;
        public CheckBox cbToleranceMethodRadius;
        public TableLayoutPanel TableLayoutPanelTolerance;

        public int digitsAfterDecimal = 3;

        public MyListBoxCollector()
        {
            InitializeComponent();
           
        }

        /// <summary>
        /// Full item set that the available list is derived from; a null value leaves the available
        /// list empty rather than throwing.
        /// </summary>
        private MyListBoxItems m_allItems = new MyListBoxItems();
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MyListBoxItems AllItems
        {
            get
            {
                return m_allItems;
            }

            // Assigning a new set rebuilds the available list at once, so it can be set before or
            // after SelectedItems.
            set
            {
                m_allItems = value;
                RefreshAvailable();
            }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MyListBoxItems SelectedItems
        {
            // Builds a new MyListBoxItems from the selected list's current items on each read, in
            // their displayed order.
            get
            {
                return new MyListBoxItems(ListBoxSelectedItems.Items);
            }

            // Loads the given items into the selected list, then rebuilds the available list so
            // those items no longer appear there.
            set
            {
                value.ToListBoxItems(ListBoxSelectedItems.Items);
                RefreshAvailable();
                RefreshButtonsSelected();
            }
        }

        [DefaultValue(false)]
        public bool Sorted
        {
            get
            {
                return ListBoxSelectedItems.Sorted;
            }
            // A sorted ListBox orders its items alphabetically, so manual reordering would have no
            // lasting effect; the move buttons are hidden while sorting is on.
            set
            {
                ListBoxSelectedItems.Sorted = value;
                ButtonMoveDown.Visible = !ListBoxSelectedItems.Sorted;
                ButtonMoveUp.Visible = !ListBoxSelectedItems.Sorted;
            }
        }

        /// <summary>
        /// Supplies the document whose units are used to parse the tolerance text; it must be set
        /// before the user types a tolerance.
        /// </summary>
        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// An item is offered only if the selected list does not already contain it, so the two
        /// lists never share an item.
        /// </summary>
        void RefreshAvailable()
        {
            ListBoxAvailableItems.Items.Clear();
            if (m_allItems != null)
            {
                foreach (MyListBoxItem item in m_allItems)
                {
                    if (!ListBoxSelectedItems.Items.Contains(item))
                        ListBoxAvailableItems.Items.Add(item);
                }
            }
            // Preselecting the first item when nothing is selected keeps Add enabled right after a
            // rebuild.
            if (ListBoxAvailableItems.SelectedItems.Count == 0 && ListBoxAvailableItems.Items.Count > 0)
                ListBoxAvailableItems.SelectedIndex = 0;
            RefreshButtonsAvailable();
        }

        void ItemsAdd()
        {
            // Ends as the index of the last selected available item, or the last index if none is
            // selected; it decides which item gets the focus after the add.
            int iSelectedIndex = ListBoxAvailableItems.Items.Count - 1;
            foreach (var item in ListBoxAvailableItems.SelectedItems)
            {
                iSelectedIndex = ListBoxAvailableItems.Items.IndexOf(item);
            }

            MyListBoxItems itemsToAdd =
                new MyListBoxItems(ListBoxAvailableItems.SelectedItems);
            // The insertion point follows the last selected item in the selected list, or the end
            // of the list if none is selected. For example, with [A,B,C] and B selected, adding X
            // and Y gives [A,B,X,Y,C].
            int i = ListBoxSelectedItems.Items.Count - 1;
            foreach (var item in ListBoxSelectedItems.SelectedItems)
            {
                i = ListBoxSelectedItems.Items.IndexOf(item);
            }
            // Incrementing i after each insert keeps the added items in their original relative
            // order.
            foreach (MyListBoxItem itemToAdd in itemsToAdd)
            {
                ListBoxSelectedItems.Items.Insert(i + 1, itemToAdd);
                i++;
            }

            foreach (MyListBoxItem itemToAdd in itemsToAdd)
            {
                ListBoxAvailableItems.Items.Remove(itemToAdd);
            }

            // Marks the newly added items as the selection in the selected list, so they can be
            // moved or removed at once.
            itemsToAdd.ToListBoxItems(ListBoxSelectedItems.SelectedItems);

            // Clamps the remembered index to the shrunken list. With [P,Q,R] and R added, the
            // index 2 becomes 1 and Q gets selected; an emptied list gives -1, which clears the
            // selection.
            if (iSelectedIndex > ListBoxAvailableItems.Items.Count - 1)
                iSelectedIndex = ListBoxAvailableItems.Items.Count - 1;

            ListBoxAvailableItems.SelectedItems.Clear();
            ListBoxAvailableItems.SelectedIndex = iSelectedIndex;
            RefreshButtonsAvailable();
            RefreshButtonsSelected();
            // The button refresh runs again after the event, so changes that handlers made to the
            // selection are reflected, including the tolerance row's visibility.
            if (ItemsChanged != null) ItemsChanged();
            RefreshButtonsSelected();

        }

        /// <summary>
        /// Mirror of ItemsAdd: the removed items are appended to the available list, which sorts
        /// them itself, and are then selected there.
        /// </summary>
        void ItemsRemove()
        {
            int iSelectedIndex = ListBoxSelectedItems.Items.Count - 1;
            foreach (var item in ListBoxSelectedItems.SelectedItems)
            {
                iSelectedIndex = ListBoxSelectedItems.Items.IndexOf(item);
            }

            MyListBoxItems itemsToRemove
                 = new MyListBoxItems(ListBoxSelectedItems.SelectedItems);
            foreach (MyListBoxItem itemToRemove in itemsToRemove)
            {
                ListBoxAvailableItems.Items.Add(itemToRemove);
            }
            foreach (MyListBoxItem itemToRemove in itemsToRemove)
            {
                ListBoxSelectedItems.Items.Remove(itemToRemove);
            }

            itemsToRemove.ToListBoxItems(ListBoxAvailableItems.SelectedItems);

            // Same clamping as in ItemsAdd, here applied to the selected list after the removal.
            if (iSelectedIndex > ListBoxSelectedItems.Items.Count - 1)
                iSelectedIndex = ListBoxSelectedItems.Items.Count - 1;
            ListBoxSelectedItems.SelectedItems.Clear();
            ListBoxSelectedItems.SelectedIndex = iSelectedIndex;
            RefreshButtonsAvailable();
            RefreshButtonsSelected();
            if (ItemsChanged != null) ItemsChanged();
            RefreshButtonsSelected();
        }

        void ItemsMoveUp()
        {
            MyListBoxItems itemsToMove
                  = new MyListBoxItems(ListBoxSelectedItems.SelectedItems);
            // The i-th selected item moves up only when index - i > 0, meaning it is not already
            // packed against the top behind the i items selected before it. For example, with
            // selections at 0 and 2, the item at 0 stays and the one at 2 moves to 1.
            int selectedCount = ListBoxSelectedItems.SelectedItems.Count;
            for (int i = 0; i <= selectedCount - 1; i++)
            {
                MyListBoxItem itemToMove = itemsToMove[i];
                int index = ListBoxSelectedItems.Items.IndexOf(itemToMove);
                if (index - i > 0)
                {
                    ListBoxSelectedItems.Items.Remove(itemToMove);
                    ListBoxSelectedItems.Items.Insert(index - 1, itemToMove);
                }
            }
            // Remove and Insert do not keep an item selected, so the moved items are applied to
            // the selection again.
            itemsToMove.ToListBoxItems(ListBoxSelectedItems.SelectedItems);
            RefreshButtonsSelected();
            if (ItemsOrderChanged != null) ItemsOrderChanged();
        }

        void ItemsMoveDown()
        {
            MyListBoxItems itemsToMove
                        = new MyListBoxItems(ListBoxSelectedItems.SelectedItems);
            // Walks from the bottom selection upward, so each item checks its room below against
            // the selected items already handled beneath it.
            for (int i = ListBoxSelectedItems.SelectedItems.Count - 1; i >= 0; i += -1)
            {
                MyListBoxItem itemToMove = itemsToMove[i];
                int index = ListBoxSelectedItems.Items.IndexOf(itemToMove);
                // An item moves down only if its index plus the number of selected items after it
                // is below the last index. For example, with 5 items and selections at 2 and 4,
                // the item at 4 stays and the one at 2 moves to 3.
                if (index + ListBoxSelectedItems.SelectedItems.Count - 1 - i
                    < ListBoxSelectedItems.Items.Count - 1)
                {
                    ListBoxSelectedItems.Items.Remove(itemToMove);
                    ListBoxSelectedItems.Items.Insert(index + 1, itemToMove);
                }
            }
            itemsToMove.ToListBoxItems(ListBoxSelectedItems.SelectedItems);
            RefreshButtonsSelected();
            if (ItemsOrderChanged != null) ItemsOrderChanged();
        }

        /// <summary>
        /// Add is usable only while at least one available item is selected.
        /// </summary>
        void RefreshButtonsAvailable()
        {
            ButtonAdd.Enabled = ListBoxAvailableItems.SelectedItems.Count > 0;
        }

        void RefreshButtonsSelected()
        {
            ButtonRemove.Enabled = ListBoxSelectedItems.SelectedItems.Count > 0;
            ButtonMoveUp.Enabled = ListBoxSelectedItems.SelectedItems.Count > 0;
            ButtonMoveDown.Enabled = ListBoxSelectedItems.SelectedItems.Count > 0;

            // When this control is not an SMParameterCollector, the cast yields null and the
            // exception it causes is caught below, so only the button states change.
            try
            {
                SMParameterCollector currCl = this as SMParameterCollector;
                if (currCl.HaveToleration)
                {
                    // The tolerance row is built only on the first call; later calls just update
                    // its visibility.
                    if (tbTolerance is null)
                    {
                        tbTolerance = new TextBox(){Width=90};
                        tbTolerance.TextChanged += tbTolerance_TextChanged;

                        // Row 0 holds the first label across columns 0–1, the text box in column 2
                        // and the unit label in column 3. Row 1 holds the level check box in
                        // column 0 and the radius check box across columns 1–3.
                        TableLayoutPanelTolerance = new TableLayoutPanel();

                        TableLayoutPanelTolerance.Anchor = AnchorStyles.Right;
                        TableLayoutPanelTolerance.AutoSize = true;
                        TableLayoutPanelTolerance.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                        TableLayoutPanelTolerance.ColumnCount = 4;
                        TableLayoutPanelTolerance.ColumnStyles.Add(new ColumnStyle());
                        TableLayoutPanelTolerance.ColumnStyles.Add(new ColumnStyle());
                        TableLayoutPanelTolerance.ColumnStyles.Add(new ColumnStyle());
                        TableLayoutPanelTolerance.ColumnStyles.Add(new ColumnStyle());

                        TableLayoutPanelTolerance.Location = new Point(0, 0);
                        TableLayoutPanelTolerance.Margin = new Padding(0);
                        TableLayoutPanelTolerance.Name = "TableLayoutPanelTolerance";
                        TableLayoutPanelTolerance.RowCount = 2;
                        TableLayoutPanelTolerance.RowStyles.Add(new RowStyle());
                        TableLayoutPanelTolerance.RowStyles.Add(new RowStyle());

                        TableLayoutPanelTolerance.Controls.Add(this.tbTolerance, 2, 0);

                        cbToleranceMethodLevel = new CheckBox()
                        { 
                            Name = "cbToleranceMethodLevel", 
                            Text = Ac.Mui.Localization.GetString("checkBoxToleranceMethodLevelText", "Level"), 
                            Width = 100 
                        };
                        cbToleranceMethodLevel.CheckedChanged += cbToleranceMethod_checkedChanged;
                        TableLayoutPanelTolerance.Controls.Add(cbToleranceMethodLevel, 0, 1);

                        cbToleranceMethodRadius = new CheckBox()
                        { 
                            Name = "cbToleranceMethodRadius", 
                            Text = Ac.Mui.Localization.GetString("checkBoxToleranceMethodRadiusText", "Radius around model line"), 
                            Height = cbToleranceMethodLevel.Height,
                            Width=180 
                        };
                        cbToleranceMethodRadius.CheckedChanged += cbToleranceMethod_checkedChanged;
                        TableLayoutPanelTolerance.Controls.Add(cbToleranceMethodRadius, 1, 1);
                        TableLayoutPanelTolerance.SetColumnSpan(cbToleranceMethodRadius, 3);

                        Label label1 = new Label();
                        label1.AutoSize = true;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Dock = DockStyle.Right;
                        label1.Text = Ac.Mui.Localization.GetString("labelToleranceTextFirstPart", "Distance to the elements");
                        TableLayoutPanelTolerance.Controls.Add(label1, 0, 0);
                        TableLayoutPanelTolerance.SetColumnSpan(label1, 2);

                        Label label2 = new Label();
                        label2.AutoSize = true;
                        label2.TextAlign = ContentAlignment.MiddleCenter;
                        label2.Dock = DockStyle.Left;
                        label2.Text =Ac.Mui.Localization.GetString("labelToleranceTextSecondPart", "in:");
                        TableLayoutPanelTolerance.Controls.Add(label2, 3, 0);
                        // The row goes into the bottom panel's second row, under the move buttons,
                        // spanning all three columns.
                        TableLayoutPanelBottomControls.Controls.Add(TableLayoutPanelTolerance, 0, 1);
                        TableLayoutPanelBottomControls.SetColumnSpan(TableLayoutPanelTolerance, 3);
                    }

                    // Hidden by default and shown only if a selected parameter has the internal
                    // name BID_ByModelLines; the loop stops at the first match.
                    TableLayoutPanelTolerance.Visible = false;

                    foreach(SMParameter item in currCl.SelectedParameters)
                    {
                        if (item.InternalName == "BID_ByModelLines")
                        {
                            TableLayoutPanelTolerance.Visible = true;
                            break;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Both check boxes share this handler, and the sender tells the config which one changed.
        /// </summary>
        private void cbToleranceMethod_checkedChanged(object sender, EventArgs e)
        {
            FormSortMark form = this.FindForm() as FormSortMark;
            // Changes are forwarded only when the control sits on a FormSortMark that has finished
            // loading, so changes made earlier are not sent to the config.
            if (form is not null && form.isLoaded)
            {
                SMParameterCollector pp = this as SMParameterCollector;
                form.config.SetLevelToleranceCalc(sender as CheckBox, ref pp);
            }
        }

        /// <summary>
        /// The text is converted using the active document's length units, and bResult reports
        /// whether the conversion succeeded. Text that fails to convert leaves the stored tolerance
        /// untouched.
        /// </summary>
        private void tbTolerance_TextChanged(object sender, EventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                bool bResult = false;
                double toleranceApi = tb.Text.ConvertLengthToApiFromVisibleStringValue(DocH.ActiveUiDocument.Document, ref bResult);
                if (bResult)
                {
                    FormSortMark form = this.FindForm() as FormSortMark;
                    if (form is not null && form.isLoaded)
                    {
                        form.config.SetToleration(tb);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void ButtonMoveUp_Click(object sender, EventArgs e)
        {
            ItemsMoveUp();
        }

        private void ButtonMoveDown_Click(object sender, EventArgs e)
        {
            ItemsMoveDown();
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            ItemsAdd();
        }

        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            ItemsRemove();
        }

        /// <summary>
        /// Sets the initial button states, and may build the tolerance row, before the control is
        /// first shown.
        /// </summary>
        private void MyListBoxCollector_Load(object sender, EventArgs e)
        {
            RefreshButtonsAvailable();
            RefreshButtonsSelected();
        }

        private void ListBoxAvailableItems_Click(object sender, EventArgs e)
        {
            RefreshButtonsAvailable();
        }

        private void ListBoxSelectedItems_Click(object sender, EventArgs e)
        {
            RefreshButtonsSelected();
        }

        /// <summary>
        /// A double-click adds or removes the current selection, the same as pressing the matching
        /// button.
        /// </summary>
        private void ListBoxAvailableItems_DoubleClick(object sender, EventArgs e)
        {
            ItemsAdd();
        }

        private void ListBoxSelectedItems_DoubleClick(object sender, EventArgs e)
        {
            ItemsRemove();
        }

        // double min and max values
        private const double DOUBLE_MIN_VALUE = -1e18;
        private const double DOUBLE_MAX_VALUE = 1e18;

        private IContainer components;
        internal Button ButtonMoveDown;
        internal Button ButtonMoveUp;
        internal Button ButtonRemove;
        internal Button ButtonAdd;
        internal ListBox ListBoxSelectedItems;
        internal ColumnHeader ColumnHeader1;
        internal ListBox ListBoxAvailableItems;
        internal TableLayoutPanel TableLayoutPanel1;
        internal Label LabelAvailableItems;
        internal Label LabelSelectedItems;
        public TableLayoutPanel TableLayoutPanelBottomControls;

        /// <summary>
        /// Releases the designer's component container before the base control disposes its child
        /// controls.
        /// </summary>
        [DebuggerNonUserCode]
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

        /// <summary>
        /// Lays out three columns: two columns at 50% each hold the lists and a middle auto-sized
        /// column holds Add and Remove. Both lists span rows 1–4 and allow extended
        /// multi-selection. Row 5 holds the bottom panel with Move Up and Move Down, which later
        /// also receives the tolerance row.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.ButtonMoveDown = new Button();
            this.ButtonMoveUp = new Button();
            this.ButtonRemove = new Button();
            this.ButtonAdd = new Button();
            this.TableLayoutPanelBottomControls = new TableLayoutPanel();
            this.ListBoxSelectedItems = new ListBox();
            this.ColumnHeader1 = new ColumnHeader();
            this.ListBoxAvailableItems = new ListBox();
            this.TableLayoutPanel1 = new TableLayoutPanel();
            this.LabelAvailableItems = new Label();
            this.LabelSelectedItems = new Label();
            this.TableLayoutPanelBottomControls.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonMoveDown
            // 
            this.ButtonMoveDown.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.ButtonMoveDown.AutoSize = true;
            this.ButtonMoveDown.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ButtonMoveDown.Location = new Point(79, 3);
            this.ButtonMoveDown.MaximumSize = new Size(0, 21);
            this.ButtonMoveDown.MinimumSize = new Size(70, 21);
            this.ButtonMoveDown.Name = "ButtonMoveDown";
            this.ButtonMoveDown.Size = new Size(75, 21);
            this.ButtonMoveDown.TabIndex = 17;
            this.ButtonMoveDown.Text = "Move Down";
            this.ButtonMoveDown.UseVisualStyleBackColor = true;
            this.ButtonMoveDown.Click += ButtonMoveDown_Click;
            // 
            // ButtonMoveUp
            // 
            this.ButtonMoveUp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.ButtonMoveUp.AutoSize = true;
            this.ButtonMoveUp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ButtonMoveUp.Location = new Point(3, 3);
            this.ButtonMoveUp.MaximumSize = new Size(0, 21);
            this.ButtonMoveUp.MinimumSize = new Size(70, 21);
            this.ButtonMoveUp.Name = "ButtonMoveUp";
            this.ButtonMoveUp.Size = new Size(70, 21);
            this.ButtonMoveUp.TabIndex = 16;
            this.ButtonMoveUp.Text = "Move Up";
            this.ButtonMoveUp.UseVisualStyleBackColor = true;
            this.ButtonMoveUp.Click += ButtonMoveUp_Click;
            // 
            // ButtonRemove
            // 
            this.ButtonRemove.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.ButtonRemove.AutoSize = true;
            this.ButtonRemove.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ButtonRemove.Location = new Point(160, 98);
            this.ButtonRemove.MaximumSize = new Size(0, 21);
            this.ButtonRemove.MinimumSize = new Size(70, 21);
            this.ButtonRemove.Name = "ButtonRemove";
            this.ButtonRemove.Size = new Size(72, 21);
            this.ButtonRemove.TabIndex = 15;
            this.ButtonRemove.Text = "<-- Remove";
            this.ButtonRemove.UseVisualStyleBackColor = true;
            this.ButtonRemove.Click += ButtonRemove_Click;
            // 
            // ButtonAdd
            // 
            this.ButtonAdd.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.ButtonAdd.AutoSize = true;
            this.ButtonAdd.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ButtonAdd.Location = new Point(160, 71);
            this.ButtonAdd.MaximumSize = new Size(0, 21);
            this.ButtonAdd.MinimumSize = new Size(70, 21);
            this.ButtonAdd.Name = "ButtonAdd";
            this.ButtonAdd.Size = new Size(72, 21);
            this.ButtonAdd.TabIndex = 14;
            this.ButtonAdd.Text = "Add -->";
            this.ButtonAdd.UseVisualStyleBackColor = true;
            this.ButtonAdd.Click += ButtonAdd_Click;
            // 
            // TableLayoutPanelBottomControls
            // 
            this.TableLayoutPanelBottomControls.Anchor = AnchorStyles.Right;
            this.TableLayoutPanelBottomControls.AutoSize = true;
            this.TableLayoutPanelBottomControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanelBottomControls.ColumnCount = 3;
            this.TableLayoutPanel1.SetColumnSpan(this.TableLayoutPanelBottomControls, 3);
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanelBottomControls.Controls.Add(this.ButtonMoveUp, 1, 0);
            this.TableLayoutPanelBottomControls.Controls.Add(this.ButtonMoveDown, 2, 0);
            this.TableLayoutPanelBottomControls.Location = new Point(236, 177);
            this.TableLayoutPanelBottomControls.Margin = new Padding(0);
            this.TableLayoutPanelBottomControls.Name = "TableLayoutPanelBottomControls";
            this.TableLayoutPanelBottomControls.RowCount = 1;
            this.TableLayoutPanelBottomControls.RowStyles.Add(new RowStyle());
            this.TableLayoutPanelBottomControls.Size = new Size(157, 27);
            this.TableLayoutPanelBottomControls.TabIndex = 0;
            // 
            // ListBoxSelectedItems
            // 
            this.ListBoxSelectedItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ListBoxSelectedItems.IntegralHeight = false;
            this.ListBoxSelectedItems.Location = new Point(238, 16);
            this.ListBoxSelectedItems.Name = "ListBoxSelectedItems";
            this.TableLayoutPanel1.SetRowSpan(this.ListBoxSelectedItems, 4);
            this.ListBoxSelectedItems.SelectionMode = SelectionMode.MultiExtended;
            this.ListBoxSelectedItems.Size = new Size(152, 158);
            this.ListBoxSelectedItems.TabIndex = 15;
            this.ListBoxSelectedItems.Click += ListBoxSelectedItems_Click;
            this.ListBoxSelectedItems.DoubleClick += ListBoxSelectedItems_DoubleClick;
            // 
            // ListBoxAvailableItems
            // 
            this.ListBoxAvailableItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ListBoxAvailableItems.IntegralHeight = false;
            this.ListBoxAvailableItems.Location = new Point(3, 16);
            this.ListBoxAvailableItems.Name = "ListBoxAvailableItems";
            this.TableLayoutPanel1.SetRowSpan(this.ListBoxAvailableItems, 4);
            this.ListBoxAvailableItems.SelectionMode = SelectionMode.MultiExtended;
            this.ListBoxAvailableItems.Size = new Size(151, 158);
            this.ListBoxAvailableItems.Sorted = true;
            this.ListBoxAvailableItems.TabIndex = 16;
            this.ListBoxAvailableItems.Click += ListBoxAvailableItems_Click;
            this.ListBoxAvailableItems.DoubleClick += ListBoxAvailableItems_DoubleClick;
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.ColumnCount = 3;
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.TableLayoutPanel1.Controls.Add(this.ListBoxAvailableItems, 0, 1);
            this.TableLayoutPanel1.Controls.Add(this.ButtonRemove, 1, 3);
            this.TableLayoutPanel1.Controls.Add(this.ListBoxSelectedItems, 2, 1);
            this.TableLayoutPanel1.Controls.Add(this.ButtonAdd, 1, 2);
            this.TableLayoutPanel1.Controls.Add(this.TableLayoutPanelBottomControls, 0, 5);
            this.TableLayoutPanel1.Controls.Add(this.LabelAvailableItems, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.LabelSelectedItems, 2, 0);
            this.TableLayoutPanel1.Dock = DockStyle.Fill;
            this.TableLayoutPanel1.Location = new Point(0, 0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 6;
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.Size = new Size(393, 204);
            this.TableLayoutPanel1.TabIndex = 17;
            // 
            // LabelAvailableItems
            // 
            this.LabelAvailableItems.Anchor = AnchorStyles.Left;
            this.LabelAvailableItems.AutoSize = true;
            this.LabelAvailableItems.Location = new Point(3, 0);
            this.LabelAvailableItems.Name = "LabelAvailableItems";
            this.LabelAvailableItems.Size = new Size(80, 13);
            this.LabelAvailableItems.TabIndex = 17;
            this.LabelAvailableItems.Text = "Available items:";
            // 
            // LabelSelectedItems
            // 
            this.LabelSelectedItems.Anchor = AnchorStyles.Left;
            this.LabelSelectedItems.AutoSize = true;
            this.LabelSelectedItems.Location = new Point(238, 0);
            this.LabelSelectedItems.Name = "LabelSelectedItems";
            this.LabelSelectedItems.Size = new Size(79, 13);
            this.LabelSelectedItems.TabIndex = 18;
            this.LabelSelectedItems.Text = "Selected items:";
            // 
            // MyListBoxCollector
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.TableLayoutPanel1);
            this.Name = "MyListBoxCollector";
            this.Size = new Size(393, 204);
            this.Load += MyListBoxCollector_Load;
            this.TableLayoutPanelBottomControls.ResumeLayout(false);
            this.TableLayoutPanelBottomControls.PerformLayout();
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
