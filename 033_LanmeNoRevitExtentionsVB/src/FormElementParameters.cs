/*
 * Builds the dialog's layout and wires its interactive controls to handlers. InitializeComponent
 * creates two read-only, full-row-select grids (available parameters on the left, selected on the
 * right), Add and Remove buttons between them, Move Up and Move Down under the selected grid, Run
 * and Cancel buttons, and a three-item context menu. Every control with a handler is stored
 * through an internal property whose setter unhooks the handler from the previous control and
 * hooks it onto the new one. Assigning the controls in InitializeComponent is therefore what
 * connects their events to the handlers in the companion partial class. Add, Remove and both Move
 * buttons start disabled, and only the grids' selection handlers enable them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;
using LanmeNo.Utilities.AppDomainUtils;
using Microsoft.VisualBasic;
using Array = System.Array;

namespace LanmeNo.Revit.Extentions.VB;

[Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
partial class FormElementParameters :  Form, IF1Help
{
    /// <summary>
/// Overrides dispose to clean up the component list.
/// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes the base Form disposal run even if disposing the component
            // container throws.
            try
            {
                // components holds the non-control components, such as the context menu created
                // with it as its container. It is disposed only on an explicit Dispose, not during
                // finalization.
                if (disposing && components is object)
                {
                    // Disposing the container disposes each component added to it.
                    components.Dispose();
                }
            }
            finally
            {
                // The base class then releases the controls and the window handle.
                base.Dispose(disposing);
            }
        }

/// <summary>
/// Required by the Windows Form Designer
/// </summary>
    private IContainer components;

/// <summary>
/// NOTE: The following procedure is required by the Windows Form Designer
/// It can be modified using the Windows Form Designer.  
/// Do not modify it using the code editor.
/// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new Container();
            dgAvailableParameters = new DataGridView();
            labelAvailableParameters = new Label();
            cmInstanceParameters = new ContextMenuStrip(components);
            ForWorkToolStripMenuItem = new ToolStripMenuItem();
            ForInfoToolStripMenuItem = new ToolStripMenuItem();
            NotSelectedToolStripMenuItem = new ToolStripMenuItem();
            dgSelectedParameters = new DataGridView();
            buttonOK = new Button();
            buttonCancel = new Button();
            groupBoxMain = new GroupBox();
            labelSelectedParameters = new Label();
            buttonAddPlus1 = new Button();
            buttonRemovePlus = new Button();
            buttonMoveDown = new Button();
            buttonMoveUp = new Button();
            ((ISupportInitialize)dgAvailableParameters).BeginInit();
            cmInstanceParameters.SuspendLayout();
            ((ISupportInitialize)dgSelectedParameters).BeginInit();
            groupBoxMain.SuspendLayout();
            SuspendLayout();
            // 
            // dgAvailableParameters
            // 
            dgAvailableParameters.AllowUserToAddRows = false;
            dgAvailableParameters.AllowUserToDeleteRows = false;
            dgAvailableParameters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgAvailableParameters.Location = new System.Drawing.Point(9, 34);
            dgAvailableParameters.Name = "dgAvailableParameters";
            dgAvailableParameters.ReadOnly = true;
            dgAvailableParameters.RowHeadersVisible = false;
            dgAvailableParameters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgAvailableParameters.Size = new System.Drawing.Size(270, 503);
            dgAvailableParameters.TabIndex = 0;
            // 
            // labelAvailableParameters
            // 
            labelAvailableParameters.AutoSize = true;
            labelAvailableParameters.Location = new System.Drawing.Point(6, 16);
            labelAvailableParameters.Name = "labelAvailableParameters";
            labelAvailableParameters.Size = new System.Drawing.Size(106, 13);
            labelAvailableParameters.TabIndex = 1;
            labelAvailableParameters.Text = "Available Parameters";
            // 
            // cmInstanceParameters
            // 
            cmInstanceParameters.Items.AddRange(new ToolStripItem[] { ForWorkToolStripMenuItem, ForInfoToolStripMenuItem, NotSelectedToolStripMenuItem });
            cmInstanceParameters.Name = "cmInstanceParameters";
            cmInstanceParameters.Size = new System.Drawing.Size(153, 92);
            // 
            // ForWorkToolStripMenuItem
            // 
            ForWorkToolStripMenuItem.Name = "ForWorkToolStripMenuItem";
            ForWorkToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            ForWorkToolStripMenuItem.Text = "ForWork";
            // 
            // ForInfoToolStripMenuItem
            // 
            ForInfoToolStripMenuItem.Name = "ForInfoToolStripMenuItem";
            ForInfoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            ForInfoToolStripMenuItem.Text = "ForInfo";
            // 
            // NotSelectedToolStripMenuItem
            // 
            NotSelectedToolStripMenuItem.Name = "NotSelectedToolStripMenuItem";
            NotSelectedToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            NotSelectedToolStripMenuItem.Text = "NotSelected";
            // 
            // dgSelectedParameters
            // 
            dgSelectedParameters.AllowUserToAddRows = false;
            dgSelectedParameters.AllowUserToDeleteRows = false;
            dgSelectedParameters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgSelectedParameters.Location = new System.Drawing.Point(412, 34);
            dgSelectedParameters.Name = "dgSelectedParameters";
            dgSelectedParameters.ReadOnly = true;
            dgSelectedParameters.RowHeadersVisible = false;
            dgSelectedParameters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgSelectedParameters.Size = new System.Drawing.Size(303, 468);
            dgSelectedParameters.TabIndex = 0;
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(571, 567);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 2;
            buttonOK.Text = "&Run";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(652, 567);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "&Cancel";
            // 
            // groupBoxMain
            // 
            groupBoxMain.Controls.Add(buttonMoveDown);
            groupBoxMain.Controls.Add(buttonMoveUp);
            groupBoxMain.Controls.Add(buttonAddPlus1);
            groupBoxMain.Controls.Add(buttonRemovePlus);
            groupBoxMain.Controls.Add(labelSelectedParameters);
            groupBoxMain.Controls.Add(labelAvailableParameters);
            groupBoxMain.Controls.Add(dgAvailableParameters);
            groupBoxMain.Controls.Add(dgSelectedParameters);
            groupBoxMain.Location = new System.Drawing.Point(12, 12);
            groupBoxMain.Name = "groupBoxMain";
            groupBoxMain.Size = new System.Drawing.Size(730, 549);
            groupBoxMain.TabIndex = 16;
            groupBoxMain.TabStop = false;
            // 
            // labelSelectedParameters
            // 
            labelSelectedParameters.AutoSize = true;
            labelSelectedParameters.Location = new System.Drawing.Point(409, 16);
            labelSelectedParameters.Name = "labelSelectedParameters";
            labelSelectedParameters.Size = new System.Drawing.Size(105, 13);
            labelSelectedParameters.TabIndex = 30;
            labelSelectedParameters.Text = "Selected Parameters";
            // 
            // buttonAddPlus1
            // 
            buttonAddPlus1.Enabled = false;
            buttonAddPlus1.Location = new System.Drawing.Point(310, 285);
            buttonAddPlus1.Name = "buttonAddPlus1";
            buttonAddPlus1.Size = new System.Drawing.Size(75, 29);
            buttonAddPlus1.TabIndex = 32;
            buttonAddPlus1.Text = "&Add -->";
            buttonAddPlus1.UseVisualStyleBackColor = true;
            // 
            // buttonRemovePlus
            // 
            buttonRemovePlus.Enabled = false;
            buttonRemovePlus.Location = new System.Drawing.Point(310, 320);
            buttonRemovePlus.Name = "buttonRemovePlus";
            buttonRemovePlus.Size = new System.Drawing.Size(75, 29);
            buttonRemovePlus.TabIndex = 31;
            buttonRemovePlus.Text = "<-- &Remove";
            buttonRemovePlus.UseVisualStyleBackColor = true;
            // 
            // buttonMoveDown
            // 
            buttonMoveDown.Enabled = false;
            buttonMoveDown.Location = new System.Drawing.Point(640, 508);
            buttonMoveDown.Name = "buttonMoveDown";
            buttonMoveDown.Size = new System.Drawing.Size(75, 29);
            buttonMoveDown.TabIndex = 39;
            buttonMoveDown.Text = "Move &Down";
            buttonMoveDown.UseVisualStyleBackColor = true;
            // 
            // buttonMoveUp
            // 
            buttonMoveUp.Enabled = false;
            buttonMoveUp.Location = new System.Drawing.Point(559, 508);
            buttonMoveUp.Name = "buttonMoveUp";
            buttonMoveUp.Size = new System.Drawing.Size(75, 29);
            buttonMoveUp.TabIndex = 38;
            buttonMoveUp.Text = "Move &Up";
            buttonMoveUp.UseVisualStyleBackColor = true;
            // 
            // FormElementParameters
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(767, 602);
            Controls.Add(groupBoxMain);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Location = new System.Drawing.Point(75, 75);
            Name = "FormElementParameters";
            ShowIcon = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Element Parameters";
            ((ISupportInitialize)dgAvailableParameters).EndInit();
            cmInstanceParameters.ResumeLayout(false);
            ((ISupportInitialize)dgSelectedParameters).EndInit();
            groupBoxMain.ResumeLayout(false);
            groupBoxMain.PerformLayout();
            ResumeLayout(false);
        }
    /// <summary>
    /// Backing field that the property below reads and replaces.
    /// </summary>
    private DataGridView _dgAvailableParameters;

    /// <summary>
    /// Setting this property moves the SelectionChanged subscription from the old grid to the new
    /// one. The Add button's enabled state therefore always follows the grid currently assigned.
    /// </summary>
    internal virtual DataGridView dgAvailableParameters
    {
        get => _dgAvailableParameters;

        // Synchronized makes the setter lock on the form instance, so two assignments cannot
        // interleave their unhook and hook steps.
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // A new delegate is built on every call. Removing it still detaches the earlier one,
            // because delegate equality compares the target and the method, not the instance.
            EventHandler value1 = new EventHandler(dgInstanceParameters_SelectionChanged);
            {
                ref var withBlock = ref _dgAvailableParameters;
                // The field is null on the first assignment from InitializeComponent, so there is
                // nothing to unhook then.
                if (withBlock is object)
                {
                    withBlock.SelectionChanged -= value1;
                }
            }

            // Assigning null leaves no grid subscribed, because the hook step below is then
            // skipped.
            _dgAvailableParameters = value;
            {
                ref var withBlock1 = ref _dgAvailableParameters;
                // Only a non-null new grid gets the handler attached.
                if (withBlock1 is object)
                {
                    withBlock1.SelectionChanged += value1;
                }
            }
        }
    }

    private DataGridView _dgSelectedParameters;

    /// <summary>
    /// Uses the same swap pattern, but two events move together. SelectionChanged drives the Remove
    /// and Move buttons, and RowsAdded rechecks both Move buttons whenever rows appear in this
    /// grid.
    /// </summary>
    internal virtual DataGridView dgSelectedParameters
    {
        get => _dgSelectedParameters;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(dgSelectedParameters_SelectionChanged);
            // The second delegate lets RowsAdded be detached along with SelectionChanged.
            DataGridViewRowsAddedEventHandler value2 = new DataGridViewRowsAddedEventHandler(dgSelectedParameters_RowsAdded);
            {
                ref var withBlock = ref _dgSelectedParameters;
                if (withBlock is object)
                {
                    withBlock.SelectionChanged -= value1;
                    withBlock.RowsAdded -= value2;
                }
            }

            // Both handlers are attached to the new grid only after both were removed from the old
            // one.
            _dgSelectedParameters = value;
            {
                ref var withBlock1 = ref _dgSelectedParameters;
                if (withBlock1 is object)
                {
                    withBlock1.SelectionChanged += value1;
                    withBlock1.RowsAdded += value2;
                }
            }
        }
    }

    /// <summary>
    /// The labels, the group box and the context menu carry no handlers, so their setters only
    /// store the value.
    /// </summary>
    private Label _labelAvailableParameters;

    internal virtual Label labelAvailableParameters
    {
        get => _labelAvailableParameters;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _labelAvailableParameters = value;
    }

    private ContextMenuStrip _cmInstanceParameters;

    internal virtual ContextMenuStrip cmInstanceParameters
    {
        get => _cmInstanceParameters;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _cmInstanceParameters = value;
    }

    private ToolStripMenuItem _ForWorkToolStripMenuItem;

    /// <summary>
    /// Each of the three menu items writes a fixed value into the Selected cell of the available
    /// grid's selected rows. Its setter follows the same unhook-then-hook swap.
    /// </summary>
    internal virtual ToolStripMenuItem ForWorkToolStripMenuItem
    {
        get => _ForWorkToolStripMenuItem;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(ForWorkToolStripMenuItem_Click);
            {
                ref var withBlock = ref _ForWorkToolStripMenuItem;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _ForWorkToolStripMenuItem = value;
            {
                ref var withBlock1 = ref _ForWorkToolStripMenuItem;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    private ToolStripMenuItem _ForInfoToolStripMenuItem;

    internal virtual ToolStripMenuItem ForInfoToolStripMenuItem
    {
        get => _ForInfoToolStripMenuItem;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(ForInfoToolStripMenuItem_Click);
            {
                ref var withBlock = ref _ForInfoToolStripMenuItem;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _ForInfoToolStripMenuItem = value;
            {
                ref var withBlock1 = ref _ForInfoToolStripMenuItem;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    private ToolStripMenuItem _NotSelectedToolStripMenuItem;

    internal virtual ToolStripMenuItem NotSelectedToolStripMenuItem
    {
        get => _NotSelectedToolStripMenuItem;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(NotSelectedToolStripMenuItem_Click);
            {
                ref var withBlock = ref _NotSelectedToolStripMenuItem;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _NotSelectedToolStripMenuItem = value;
            {
                ref var withBlock1 = ref _NotSelectedToolStripMenuItem;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    private Button _buttonOK;

    /// <summary>
    /// Run closes the dialog with DialogResult.OK through btRun_Click, which is virtual, so an
    /// override in a subclass still receives this Click.
    /// </summary>
    internal virtual Button buttonOK
    {
        get => _buttonOK;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(btRun_Click);
            {
                ref var withBlock = ref _buttonOK;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _buttonOK = value;
            {
                ref var withBlock1 = ref _buttonOK;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    private Button _buttonCancel;

    /// <summary>
    /// Cancel declares DialogResult.Cancel in the designer, and btCancel_Click sets the same value
    /// again before closing.
    /// </summary>
    internal virtual Button buttonCancel
    {
        get => _buttonCancel;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(btCancel_Click);
            {
                ref var withBlock = ref _buttonCancel;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _buttonCancel = value;
            {
                ref var withBlock1 = ref _buttonCancel;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    private GroupBox _groupBoxMain;

    internal virtual GroupBox groupBoxMain
    {
        get => _groupBoxMain;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _groupBoxMain = value;
    }

    private Label _labelSelectedParameters;

    internal virtual Label labelSelectedParameters
    {
        get => _labelSelectedParameters;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _labelSelectedParameters = value;
    }

    private Button _buttonAddPlus1;

    /// <summary>
    /// Add is wired to the virtual btAdd_Click. Because the delegate binds through virtual
    /// dispatch, a subclass override handles the click.
    /// </summary>
    internal virtual Button buttonAddPlus1
    {
        get => _buttonAddPlus1;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(btAdd_Click);
            {
                ref var withBlock = ref _buttonAddPlus1;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _buttonAddPlus1 = value;
            {
                ref var withBlock1 = ref _buttonAddPlus1;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    /// <summary>
    /// Remove is wired to the virtual btRemove_Click in the same way as Add.
    /// </summary>
    private Button _buttonRemovePlus;

    internal virtual Button buttonRemovePlus
    {
        get => _buttonRemovePlus;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(btRemove_Click);
            {
                ref var withBlock = ref _buttonRemovePlus;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _buttonRemovePlus = value;
            {
                ref var withBlock1 = ref _buttonRemovePlus;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    /// <summary>
    /// Move Down rebuilds rows in the bound table. Its handler reads SelectedRows[0], so it relies
    /// on the button being disabled whenever nothing is selected.
    /// </summary>
    private Button _buttonMoveDown;

    internal virtual Button buttonMoveDown
    {
        get => _buttonMoveDown;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(btMoveDown_Click);
            {
                ref var withBlock = ref _buttonMoveDown;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _buttonMoveDown = value;
            {
                ref var withBlock1 = ref _buttonMoveDown;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }

    /// <summary>
    /// Move Up has the same reliance on a non-empty selection as Move Down.
    /// </summary>
    private Button _buttonMoveUp;

    internal virtual Button buttonMoveUp
    {
        get => _buttonMoveUp;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value1 = new EventHandler(btMoveUp_Click);
            {
                ref var withBlock = ref _buttonMoveUp;
                if (withBlock is object)
                {
                    withBlock.Click -= value1;
                }
            }

            _buttonMoveUp = value;
            {
                ref var withBlock1 = ref _buttonMoveUp;
                if (withBlock1 is object)
                {
                    withBlock1.Click += value1;
                }
            }
        }
    }
}
