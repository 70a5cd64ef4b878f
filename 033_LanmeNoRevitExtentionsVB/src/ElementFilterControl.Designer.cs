using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Microsoft.VisualBasic.CompilerServices;


namespace LanmeNo.Revit.Extentions.VB;

[DesignerGenerated]
internal partial class ElementFilterControl : UserControl
{
    // UserControl overrides dispose to clean up the component list.
    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
                components.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    // Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
        var listViewItem1 = new ListViewItem("Document");
        var listViewItem2 = new ListViewItem("Level");
        var listViewItem3 = new ListViewItem("Department");
        var listViewItem4 = new ListViewItem("RoomName");
        var listViewItem5 = new ListViewItem("RoomNumber");
        var listViewItem6 = new ListViewItem("Category");
        var listViewItem7 = new ListViewItem("Family");
        var listViewItem8 = new ListViewItem("Type");
        var listViewItem9 = new ListViewItem("Phase");
        var listViewItem10 = new ListViewItem("Mark");
        var listViewItem11 = new ListViewItem("Id");
        var listViewItem12 = new ListViewItem("Functionality");
        var listViewItem13 = new ListViewItem("HostFamily");
        var listViewItem14 = new ListViewItem("HostType");
        var listViewItem15 = new ListViewItem("HostMark");
        var listViewItem16 = new ListViewItem("HostID");
        var listViewItem17 = new ListViewItem("SpaceName");
        var listViewItem18 = new ListViewItem("SpaceNumber");
        var listViewItem19 = new ListViewItem("ZoneName");
        var listViewItem20 = new ListViewItem("SystemType");
        var listViewItem21 = new ListViewItem("SystemName");
        bottomnPanel = new global::System.Windows.Forms.Panel();
        tableLayoutPanel4 = new global::System.Windows.Forms.TableLayoutPanel();
        buttonCancel = new global::System.Windows.Forms.Button();
        buttonOK = new global::System.Windows.Forms.Button();
        btCancel = new global::System.Windows.Forms.Button();
        saveFilterButton = new global::System.Windows.Forms.Button();
        btMoveDown = new global::System.Windows.Forms.Button();
        btMoveUp = new global::System.Windows.Forms.Button();
        filterLevelList = new global::System.Windows.Forms.ListView();
        _bottomnPanel.SuspendLayout();
        _tableLayoutPanel4.SuspendLayout();
        SuspendLayout();
        _bottomnPanel.Controls.Add(_tableLayoutPanel4);
        _bottomnPanel.Controls.Add(_btCancel);
        _bottomnPanel.Controls.Add(_saveFilterButton);
        _bottomnPanel.Controls.Add(_btMoveDown);
        _bottomnPanel.Controls.Add(_btMoveUp);
        _bottomnPanel.Dock = global::System.Windows.Forms.DockStyle.Bottom;
        _bottomnPanel.Location = new global::System.Drawing.Point(0, 235);
        _bottomnPanel.Name = "bottomnPanel";
        _bottomnPanel.Size = new global::System.Drawing.Size(174, 64);
        _bottomnPanel.TabIndex = 2;
        _tableLayoutPanel4.AutoSize = true;
        _tableLayoutPanel4.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _tableLayoutPanel4.ColumnCount = 3;
        _tableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
        _tableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
        _tableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
        _tableLayoutPanel4.Controls.Add(_buttonCancel, 2, 0);
        _tableLayoutPanel4.Controls.Add(_buttonOK, 1, 0);
        _tableLayoutPanel4.Location = new global::System.Drawing.Point(0, 31);
        _tableLayoutPanel4.Name = "tableLayoutPanel4";
        _tableLayoutPanel4.RowCount = 1;
        _tableLayoutPanel4.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
        _tableLayoutPanel4.Size = new global::System.Drawing.Size(172, 29);
        _tableLayoutPanel4.TabIndex = 7;
        _buttonCancel.AutoSize = true;
        _buttonCancel.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _buttonCancel.Location = new global::System.Drawing.Point(89, 3);
        _buttonCancel.MinimumSize = new global::System.Drawing.Size(80, 0);
        _buttonCancel.Name = "buttonCancel";
        _buttonCancel.Size = new global::System.Drawing.Size(80, 23);
        _buttonCancel.TabIndex = 0;
        _buttonCancel.Text = "Cancel";
        _buttonCancel.UseVisualStyleBackColor = true;
        _buttonOK.AutoSize = true;
        _buttonOK.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        _buttonOK.Location = new global::System.Drawing.Point(3, 3);
        _buttonOK.MinimumSize = new global::System.Drawing.Size(80, 0);
        _buttonOK.Name = "buttonOK";
        _buttonOK.Size = new global::System.Drawing.Size(80, 23);
        _buttonOK.TabIndex = 0;
        _buttonOK.Text = "OK";
        _buttonOK.UseVisualStyleBackColor = true;
        _btCancel.Location = new global::System.Drawing.Point(22, 33);
        _btCancel.Name = "btCancel";
        _btCancel.Size = new global::System.Drawing.Size(28, 23);
        _btCancel.TabIndex = 3;
        _btCancel.Text = "&Cancel";
        _btCancel.UseVisualStyleBackColor = true;
        _btCancel.Visible = false;
        _saveFilterButton.Location = new global::System.Drawing.Point(9, 33);
        _saveFilterButton.Name = "saveFilterButton";
        _saveFilterButton.Size = new global::System.Drawing.Size(21, 23);
        _saveFilterButton.TabIndex = 2;
        _saveFilterButton.Text = "&OK";
        _saveFilterButton.UseVisualStyleBackColor = true;
        _saveFilterButton.Visible = false;
        _btMoveDown.Enabled = false;
        _btMoveDown.Location = new global::System.Drawing.Point(89, 4);
        _btMoveDown.Name = "btMoveDown";
        _btMoveDown.Size = new global::System.Drawing.Size(80, 23);
        _btMoveDown.TabIndex = 1;
        _btMoveDown.Text = "Move &Down";
        _btMoveDown.UseVisualStyleBackColor = true;
        _btMoveUp.Enabled = false;
        _btMoveUp.Location = new global::System.Drawing.Point(3, 4);
        _btMoveUp.Name = "btMoveUp";
        _btMoveUp.Size = new global::System.Drawing.Size(80, 23);
        _btMoveUp.TabIndex = 0;
        _btMoveUp.Text = "Move &Up";
        _btMoveUp.UseVisualStyleBackColor = true;
        _filterLevelList.CheckBoxes = true;
        _filterLevelList.Dock = global::System.Windows.Forms.DockStyle.Fill;
        _filterLevelList.FullRowSelect = true;
        _filterLevelList.HideSelection = false;
        listViewItem1.StateImageIndex = 0;
        listViewItem2.Checked = true;
        listViewItem2.StateImageIndex = 1;
        listViewItem3.StateImageIndex = 0;
        listViewItem4.StateImageIndex = 0;
        listViewItem5.StateImageIndex = 0;
        listViewItem6.Checked = true;
        listViewItem6.StateImageIndex = 1;
        listViewItem7.StateImageIndex = 0;
        listViewItem8.StateImageIndex = 0;
        listViewItem9.StateImageIndex = 0;
        listViewItem10.StateImageIndex = 0;
        listViewItem11.StateImageIndex = 0;
        listViewItem12.StateImageIndex = 0;
        listViewItem13.StateImageIndex = 0;
        listViewItem14.StateImageIndex = 0;
        listViewItem15.StateImageIndex = 0;
        listViewItem16.StateImageIndex = 0;
        listViewItem17.StateImageIndex = 0;
        listViewItem18.StateImageIndex = 0;
        listViewItem19.StateImageIndex = 0;
        listViewItem20.StateImageIndex = 0;
        listViewItem21.StateImageIndex = 0;
        _filterLevelList.Items.AddRange(new global::System.Windows.Forms.ListViewItem[] { listViewItem1, listViewItem2, listViewItem3, listViewItem4, listViewItem5, listViewItem6, listViewItem7, listViewItem8, listViewItem9, listViewItem10, listViewItem11, listViewItem12, listViewItem13, listViewItem14, listViewItem15, listViewItem16, listViewItem17, listViewItem18, listViewItem19, listViewItem20, listViewItem21 });
        _filterLevelList.Location = new global::System.Drawing.Point(0, 0);
        _filterLevelList.Name = "filterLevelList";
        _filterLevelList.Size = new global::System.Drawing.Size(174, 235);
        _filterLevelList.TabIndex = 3;
        _filterLevelList.UseCompatibleStateImageBehavior = false;
        _filterLevelList.View = global::System.Windows.Forms.View.List;
        AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
        AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        Controls.Add(_filterLevelList);
        Controls.Add(_bottomnPanel);
        Name = "ElementFilterControl";
        Size = new global::System.Drawing.Size(174, 299);
        _bottomnPanel.ResumeLayout(false);
        _bottomnPanel.PerformLayout();
        _tableLayoutPanel4.ResumeLayout(false);
        _tableLayoutPanel4.PerformLayout();
        ResumeLayout(false);
    }

    private Panel _bottomnPanel;

    internal virtual Panel bottomnPanel
    {
        get
        {
            return _bottomnPanel;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _bottomnPanel = value;
        }
    }

    private ListView _filterLevelList;

    internal virtual ListView filterLevelList
    {
        get
        {
            return _filterLevelList;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value_SelectedIndexChanged = filterLevelList_SelectedIndexChanged;
            ItemCheckedEventHandler value_ItemChecked = filterLevelList_ItemChecked;
            ItemCheckEventHandler value_ItemCheck = filterLevelList_ItemCheck;
            if (_filterLevelList != null)
            {
                _filterLevelList.SelectedIndexChanged -= value_SelectedIndexChanged;
                _filterLevelList.ItemChecked -= value_ItemChecked;
                _filterLevelList.ItemCheck -= value_ItemCheck;
            }

            _filterLevelList = value;
            if (_filterLevelList != null)
            {
                _filterLevelList.SelectedIndexChanged += value_SelectedIndexChanged;
                _filterLevelList.ItemChecked += value_ItemChecked;
                _filterLevelList.ItemCheck += value_ItemCheck;
            }
        }
    }

    private Button _btCancel;

    internal virtual Button btCancel
    {
        get
        {
            return _btCancel;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value_Click = cancelButton_Click;
            if (_btCancel != null)
            {
                _btCancel.Click -= value_Click;
            }

            _btCancel = value;
            if (_btCancel != null)
            {
                _btCancel.Click += value_Click;
            }
        }
    }

    private Button _saveFilterButton;

    internal virtual Button saveFilterButton
    {
        get
        {
            return _saveFilterButton;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value_Click = saveFilterButton_Click;
            if (_saveFilterButton != null)
            {
                _saveFilterButton.Click -= value_Click;
            }

            _saveFilterButton = value;
            if (_saveFilterButton != null)
            {
                _saveFilterButton.Click += value_Click;
            }
        }
    }

    private Button _btMoveDown;

    internal virtual Button btMoveDown
    {
        get
        {
            return _btMoveDown;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value_Click = moveDownButton_Click;
            if (_btMoveDown != null)
            {
                _btMoveDown.Click -= value_Click;
            }

            _btMoveDown = value;
            if (_btMoveDown != null)
            {
                _btMoveDown.Click += value_Click;
            }
        }
    }

    private Button _btMoveUp;

    internal virtual Button btMoveUp
    {
        get
        {
            return _btMoveUp;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value_Click = moveUpButton_Click;
            if (_btMoveUp != null)
            {
                _btMoveUp.Click -= value_Click;
            }

            _btMoveUp = value;
            if (_btMoveUp != null)
            {
                _btMoveUp.Click += value_Click;
            }
        }
    }

    private TableLayoutPanel _tableLayoutPanel4;

    private TableLayoutPanel tableLayoutPanel4
    {
        get
        {
            return _tableLayoutPanel4;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _tableLayoutPanel4 = value;
        }
    }

    private Button _buttonCancel;

    public virtual Button buttonCancel
    {
        get
        {
            return _buttonCancel;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value_Click = buttonCancel_Click;
            if (_buttonCancel != null)
            {
                _buttonCancel.Click -= value_Click;
            }

            _buttonCancel = value;
            if (_buttonCancel != null)
            {
                _buttonCancel.Click += value_Click;
            }
        }
    }

    private Button _buttonOK;

    public virtual Button buttonOK
    {
        get
        {
            return _buttonOK;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value_Click = buttonOK_Click;
            if (_buttonOK != null)
            {
                _buttonOK.Click -= value_Click;
            }

            _buttonOK = value;
            if (_buttonOK != null)
            {
                _buttonOK.Click += value_Click;
            }
        }
    }
}
