namespace LanmeNo.Revit.Extentions.VB
{
    partial class InsertElementsControl : global::System.Windows.Forms.UserControl
    {

        //UserControl overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            tvComponents = new global::System.Windows.Forms.TreeView();
            labelInsertedElements = new global::System.Windows.Forms.Label();
            labelElementsInserted = new global::System.Windows.Forms.Label();
            ofLoad = new global::System.Windows.Forms.OpenFileDialog();
            BackgroundWorker1 = new global::System.ComponentModel.BackgroundWorker();
            pbPicture = new global::System.Windows.Forms.PictureBox();
            Panel1 = new global::System.Windows.Forms.Panel();
            buttonRemovePlus = new global::System.Windows.Forms.Button();
            buttonAddPlus1 = new global::System.Windows.Forms.Button();
            buttonConfigureRules = new global::System.Windows.Forms.Button();
            buttonLoadPlus = new global::System.Windows.Forms.Button();
            buttonInsert2Model = new global::System.Windows.Forms.Button();
            dataGridViewSelectedComponents = new global::System.Windows.Forms.DataGridView();
            splitContainerMain = new global::System.Windows.Forms.SplitContainer();
            splitContainerSelectedRules = new global::System.Windows.Forms.SplitContainer();
            splitContainerParameters = new global::System.Windows.Forms.SplitContainer();
            dataGridViewRules = new global::System.Windows.Forms.DataGridView();
            userControlRuleParametersData = new global::LanmeNo.Revit.Extentions.VB.UserControlRuleParameters();
            ((global::System.ComponentModel.ISupportInitialize)pbPicture).BeginInit();
            Panel1.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)dataGridViewSelectedComponents).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)splitContainerMain).BeginInit();
            splitContainerMain.Panel1.SuspendLayout();
            splitContainerMain.Panel2.SuspendLayout();
            splitContainerMain.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)splitContainerSelectedRules).BeginInit();
            splitContainerSelectedRules.Panel1.SuspendLayout();
            splitContainerSelectedRules.Panel2.SuspendLayout();
            splitContainerSelectedRules.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)splitContainerParameters).BeginInit();
            splitContainerParameters.Panel1.SuspendLayout();
            splitContainerParameters.Panel2.SuspendLayout();
            splitContainerParameters.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)dataGridViewRules).BeginInit();
            SuspendLayout();
            // 
            // tvComponents
            // 
            tvComponents.Dock = global::System.Windows.Forms.DockStyle.Fill;
            tvComponents.HideSelection = false;
            tvComponents.Location = new global::System.Drawing.Point(0, 0);
            tvComponents.Name = "tvComponents";
            tvComponents.Size = new global::System.Drawing.Size(380, 381);
            tvComponents.TabIndex = 44;
            // 
            // labelInsertedElements
            // 
            labelInsertedElements.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            labelInsertedElements.Location = new global::System.Drawing.Point(192, 357);
            labelInsertedElements.Name = "labelInsertedElements";
            labelInsertedElements.Size = new global::System.Drawing.Size(33, 13);
            labelInsertedElements.TabIndex = 47;
            labelInsertedElements.Text = "0";
            labelInsertedElements.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelElementsInserted
            // 
            labelElementsInserted.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            labelElementsInserted.AutoSize = true;
            labelElementsInserted.Location = new global::System.Drawing.Point(229, 357);
            labelElementsInserted.Name = "labelElementsInserted";
            labelElementsInserted.Size = new global::System.Drawing.Size(90, 13);
            labelElementsInserted.TabIndex = 46;
            labelElementsInserted.Text = "Elements inserted";
            // 
            // ofLoad
            // 
            ofLoad.DefaultExt = "rfa";
            ofLoad.Multiselect = true;
            // 
            // pbPicture
            // 
            pbPicture.BackColor = global::System.Drawing.SystemColors.ActiveCaptionText;
            pbPicture.ErrorImage = null;
            pbPicture.Location = new global::System.Drawing.Point(0, 73);
            pbPicture.Name = "pbPicture";
            pbPicture.Size = new global::System.Drawing.Size(88, 88);
            pbPicture.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pbPicture.TabIndex = 48;
            pbPicture.TabStop = false;
            // 
            // Panel1
            // 
            Panel1.Controls.Add(buttonRemovePlus);
            Panel1.Controls.Add(pbPicture);
            Panel1.Controls.Add(buttonAddPlus1);
            Panel1.Controls.Add(buttonConfigureRules);
            Panel1.Controls.Add(buttonLoadPlus);
            Panel1.Location = new global::System.Drawing.Point(3, 3);
            Panel1.Name = "Panel1";
            Panel1.Size = new global::System.Drawing.Size(90, 279);
            Panel1.TabIndex = 49;
            // 
            // buttonRemovePlus
            // 
            buttonRemovePlus.Enabled = false;
            buttonRemovePlus.Location = new global::System.Drawing.Point(0, 38);
            buttonRemovePlus.Name = "buttonRemovePlus";
            buttonRemovePlus.Size = new global::System.Drawing.Size(87, 29);
            buttonRemovePlus.TabIndex = 42;
            buttonRemovePlus.Text = "<-- &Remove";
            buttonRemovePlus.UseVisualStyleBackColor = true;
            // 
            // buttonAddPlus1
            // 
            buttonAddPlus1.Location = new global::System.Drawing.Point(0, 3);
            buttonAddPlus1.Name = "buttonAddPlus1";
            buttonAddPlus1.Size = new global::System.Drawing.Size(87, 29);
            buttonAddPlus1.TabIndex = 43;
            buttonAddPlus1.Text = "&Add -->";
            buttonAddPlus1.UseVisualStyleBackColor = true;
            // 
            // buttonConfigureRules
            // 
            buttonConfigureRules.Location = new global::System.Drawing.Point(0, 204);
            buttonConfigureRules.Name = "buttonConfigureRules";
            buttonConfigureRules.Size = new global::System.Drawing.Size(87, 29);
            buttonConfigureRules.TabIndex = 41;
            buttonConfigureRules.Text = "btConfigureRules";
            buttonConfigureRules.UseVisualStyleBackColor = true;
            // 
            // buttonLoadPlus
            // 
            buttonLoadPlus.Location = new global::System.Drawing.Point(0, 169);
            buttonLoadPlus.Name = "buttonLoadPlus";
            buttonLoadPlus.Size = new global::System.Drawing.Size(87, 29);
            buttonLoadPlus.TabIndex = 41;
            buttonLoadPlus.Text = "&Load ...";
            buttonLoadPlus.UseVisualStyleBackColor = true;
            // 
            // buttonInsert2Model
            // 
            buttonInsert2Model.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            buttonInsert2Model.Location = new global::System.Drawing.Point(378, 349);
            buttonInsert2Model.Name = "buttonInsert2Model";
            buttonInsert2Model.Size = new global::System.Drawing.Size(154, 29);
            buttonInsert2Model.TabIndex = 45;
            buttonInsert2Model.Text = "Add2Model";
            buttonInsert2Model.UseVisualStyleBackColor = true;
            // 
            // dataGridViewSelectedComponents
            // 
            dataGridViewSelectedComponents.AllowUserToAddRows = false;
            dataGridViewSelectedComponents.AllowUserToDeleteRows = false;
            dataGridViewSelectedComponents.AutoSizeColumnsMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            var cell = new global::System.Windows.Forms.DataGridViewCellStyle()
            {
                Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = global::System.Drawing.SystemColors.Control,
                Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204),
                ForeColor = global::System.Drawing.SystemColors.WindowText,
                SelectionBackColor = global::System.Drawing.SystemColors.Highlight,
                SelectionForeColor = global::System.Drawing.SystemColors.HighlightText,
                WrapMode = global::System.Windows.Forms.DataGridViewTriState.True
            };
            dataGridViewSelectedComponents.ColumnHeadersDefaultCellStyle = cell;
            dataGridViewSelectedComponents.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            var cell1 = new global::System.Windows.Forms.DataGridViewCellStyle()
            {
                Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = global::System.Drawing.SystemColors.Window,
                Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204),
                ForeColor = global::System.Drawing.SystemColors.ControlText,
                SelectionBackColor = global::System.Drawing.SystemColors.Highlight,
                SelectionForeColor = global::System.Drawing.SystemColors.HighlightText,
                WrapMode = global::System.Windows.Forms.DataGridViewTriState.False
            };
            dataGridViewSelectedComponents.DefaultCellStyle = cell1;
            dataGridViewSelectedComponents.Dock = global::System.Windows.Forms.DockStyle.Fill;
            dataGridViewSelectedComponents.Location = new global::System.Drawing.Point(0, 0);
            dataGridViewSelectedComponents.MultiSelect = false;
            dataGridViewSelectedComponents.Name = "dataGridViewSelectedComponents";
            dataGridViewSelectedComponents.ReadOnly = true;
            var cell2 = new global::System.Windows.Forms.DataGridViewCellStyle()
            {
                Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = global::System.Drawing.SystemColors.Control,
                Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204),
                ForeColor = global::System.Drawing.SystemColors.WindowText,
                SelectionBackColor = global::System.Drawing.SystemColors.Highlight,
                SelectionForeColor = global::System.Drawing.SystemColors.HighlightText,
                WrapMode = global::System.Windows.Forms.DataGridViewTriState.True
            };
            dataGridViewSelectedComponents.RowHeadersDefaultCellStyle = cell2;
            dataGridViewSelectedComponents.RowHeadersVisible = false;
            dataGridViewSelectedComponents.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridViewSelectedComponents.Size = new global::System.Drawing.Size(433, 70);
            dataGridViewSelectedComponents.TabIndex = 40;
            // 
            // splitContainerMain
            // 
            splitContainerMain.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            splitContainerMain.FixedPanel = global::System.Windows.Forms.FixedPanel.Panel1;
            splitContainerMain.Location = new global::System.Drawing.Point(3, 3);
            splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            splitContainerMain.Panel1.Controls.Add(tvComponents);
            // 
            // splitContainerMain.Panel2
            // 
            splitContainerMain.Panel2.Controls.Add(splitContainerSelectedRules);
            splitContainerMain.Panel2.Controls.Add(Panel1);
            splitContainerMain.Panel2.Controls.Add(labelInsertedElements);
            splitContainerMain.Panel2.Controls.Add(labelElementsInserted);
            splitContainerMain.Panel2.Controls.Add(buttonInsert2Model);
            splitContainerMain.Size = new global::System.Drawing.Size(919, 381);
            splitContainerMain.SplitterDistance = 380;
            splitContainerMain.TabIndex = 50;
            // 
            // splitContainerSelectedRules
            // 
            splitContainerSelectedRules.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            splitContainerSelectedRules.Location = new global::System.Drawing.Point(99, 3);
            splitContainerSelectedRules.Name = "splitContainerSelectedRules";
            splitContainerSelectedRules.Orientation = global::System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerSelectedRules.Panel1
            // 
            splitContainerSelectedRules.Panel1.Controls.Add(dataGridViewSelectedComponents);
            // 
            // splitContainerSelectedRules.Panel2
            // 
            splitContainerSelectedRules.Panel2.Controls.Add(splitContainerParameters);
            splitContainerSelectedRules.Size = new global::System.Drawing.Size(433, 340);
            splitContainerSelectedRules.SplitterDistance = 70;
            splitContainerSelectedRules.TabIndex = 51;
            // 
            // splitContainerParameters
            // 
            splitContainerParameters.Dock = global::System.Windows.Forms.DockStyle.Fill;
            splitContainerParameters.Location = new global::System.Drawing.Point(0, 0);
            splitContainerParameters.Name = "splitContainerParameters";
            // 
            // splitContainerParameters.Panel1
            // 
            splitContainerParameters.Panel1.Controls.Add(dataGridViewRules);
            // 
            // splitContainerParameters.Panel2
            // 
            splitContainerParameters.Panel2.Controls.Add(userControlRuleParametersData);
            splitContainerParameters.Size = new global::System.Drawing.Size(433, 266);
            splitContainerParameters.SplitterDistance = 277;
            splitContainerParameters.TabIndex = 0;
            // 
            // dataGridViewRules
            // 
            dataGridViewRules.AllowUserToAddRows = false;
            dataGridViewRules.AllowUserToDeleteRows = false;
            dataGridViewRules.AutoSizeColumnsMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            var cell3 = new global::System.Windows.Forms.DataGridViewCellStyle()
            {
                Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = global::System.Drawing.SystemColors.Control,
                Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204),
                ForeColor = global::System.Drawing.SystemColors.WindowText,
                SelectionBackColor = global::System.Drawing.SystemColors.Highlight,
                SelectionForeColor = global::System.Drawing.SystemColors.HighlightText,
                WrapMode = global::System.Windows.Forms.DataGridViewTriState.True
            };
            dataGridViewRules.ColumnHeadersDefaultCellStyle = cell3;
            dataGridViewRules.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            var cell4 = new global::System.Windows.Forms.DataGridViewCellStyle()
            {
                Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = global::System.Drawing.SystemColors.Window,
                Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204),
                ForeColor = global::System.Drawing.SystemColors.ControlText,
                SelectionBackColor = global::System.Drawing.SystemColors.Highlight,
                SelectionForeColor = global::System.Drawing.SystemColors.HighlightText,
                WrapMode = global::System.Windows.Forms.DataGridViewTriState.False
            };
            dataGridViewRules.DefaultCellStyle = cell4;
            dataGridViewRules.Dock = global::System.Windows.Forms.DockStyle.Fill;
            dataGridViewRules.Location = new global::System.Drawing.Point(0, 0);
            dataGridViewRules.MultiSelect = false;
            dataGridViewRules.Name = "dataGridViewRules";
            dataGridViewRules.ReadOnly = true;
            var cell5 = new global::System.Windows.Forms.DataGridViewCellStyle()
            {
                Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = global::System.Drawing.SystemColors.Control,
                Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204),
                ForeColor = global::System.Drawing.SystemColors.WindowText,
                SelectionBackColor = global::System.Drawing.SystemColors.Highlight,
                SelectionForeColor = global::System.Drawing.SystemColors.HighlightText,
                WrapMode = global::System.Windows.Forms.DataGridViewTriState.True
            };
            dataGridViewRules.RowHeadersDefaultCellStyle = cell5;
            dataGridViewRules.RowHeadersVisible = false;
            dataGridViewRules.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridViewRules.Size = new global::System.Drawing.Size(277, 266);
            dataGridViewRules.TabIndex = 41;
            // 
            // userControlRuleParametersData
            // 
            userControlRuleParametersData.Dock = global::System.Windows.Forms.DockStyle.Fill;
            userControlRuleParametersData.Location = new global::System.Drawing.Point(0, 0);
            userControlRuleParametersData.Name = "userControlRuleParametersData";
            userControlRuleParametersData.Size = new global::System.Drawing.Size(152, 266);
            userControlRuleParametersData.TabIndex = 0;
            // 
            // InsertElementsControl
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitContainerMain);
            Name = "InsertElementsControl";
            Size = new global::System.Drawing.Size(922, 387);
            ((global::System.ComponentModel.ISupportInitialize)pbPicture).EndInit();
            Panel1.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)dataGridViewSelectedComponents).EndInit();
            splitContainerMain.Panel1.ResumeLayout(false);
            splitContainerMain.Panel2.ResumeLayout(false);
            splitContainerMain.Panel2.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)splitContainerMain).EndInit();
            splitContainerMain.ResumeLayout(false);
            splitContainerSelectedRules.Panel1.ResumeLayout(false);
            splitContainerSelectedRules.Panel2.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)splitContainerSelectedRules).EndInit();
            splitContainerSelectedRules.ResumeLayout(false);
            splitContainerParameters.Panel1.ResumeLayout(false);
            splitContainerParameters.Panel2.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)splitContainerParameters).EndInit();
            splitContainerParameters.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)dataGridViewRules).EndInit();
            ResumeLayout(false);
        }
        internal virtual global::System.Windows.Forms.TreeView tvComponents
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tvComponents;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.Windows.Forms.TreeViewEventHandler eventHandler = tvComponents_AfterSelect;
                global::System.Windows.Forms.TreeViewCancelEventHandler eventHandler1 = tvComponents_BeforeExpand;
                global::System.EventHandler eventHandler2 = tvComponents_DoubleClick;
                var treeView = _tvComponents;
                if (treeView is not null)
                {
                    treeView.AfterSelect -= eventHandler;
                    treeView.BeforeExpand -= eventHandler1;
                    treeView.DoubleClick -= eventHandler2;
                }

                _tvComponents = value;
                treeView = _tvComponents;
                if (treeView is not null)
                {
                    treeView.AfterSelect += eventHandler;
                    treeView.BeforeExpand += eventHandler1;
                    treeView.DoubleClick += eventHandler2;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Button buttonLoadPlus
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _buttonLoadPlus;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = btLoadPlus_Click;
                var button = _buttonLoadPlus;
                if (button is not null)
                {
                    button.Click -= eventHandler;
                }

                _buttonLoadPlus = value;
                button = _buttonLoadPlus;
                if (button is not null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Button buttonRemovePlus
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _buttonRemovePlus;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = btRemovePlus_Click;
                var button = _buttonRemovePlus;
                if (button is not null)
                {
                    button.Click -= eventHandler;
                }

                _buttonRemovePlus = value;
                button = _buttonRemovePlus;
                if (button is not null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.DataGridView dataGridViewSelectedComponents
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _dataGridViewSelectedComponents;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.Windows.Forms.DataGridViewCellEventHandler eventHandler = dgSelectedComponents_CellValueChanged;
                global::System.Windows.Forms.DataGridViewCellEventHandler eventHandler1 = dgSelectedComponents_CellDoubleClick;
                global::System.Windows.Forms.DataGridViewDataErrorEventHandler eventHandler2 = dgSelectedComponents_DataError;
                global::System.EventHandler eventHandler3 = dataGridViewSelectedComponents_SelectionChanged;
                var view = _dataGridViewSelectedComponents;
                if (view is not null)
                {
                    view.CellValueChanged -= eventHandler;
                    view.CellDoubleClick -= eventHandler1;
                    view.DataError -= eventHandler2;
                    view.SelectionChanged -= eventHandler3;
                }

                _dataGridViewSelectedComponents = value;
                view = _dataGridViewSelectedComponents;
                if (view is not null)
                {
                    view.CellValueChanged += eventHandler;
                    view.CellDoubleClick += eventHandler1;
                    view.DataError += eventHandler2;
                    view.SelectionChanged += eventHandler3;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Button buttonInsert2Model
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _buttonInsert2Model;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = btAdd2Model_Click;
                var button = _buttonInsert2Model;
                if (button is not null)
                {
                    button.Click -= eventHandler;
                }

                _buttonInsert2Model = value;
                button = _buttonInsert2Model;
                if (button is not null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label labelInsertedElements
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _labelInsertedElements;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _labelInsertedElements = value;
            }
        }

        internal virtual global::System.Windows.Forms.Label labelElementsInserted
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _labelElementsInserted;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _labelElementsInserted = value;
            }
        }

        internal virtual global::System.Windows.Forms.OpenFileDialog ofLoad
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _ofLoad;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ofLoad = value;
            }
        }

        internal virtual global::System.ComponentModel.BackgroundWorker BackgroundWorker1
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _BackgroundWorker1;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _BackgroundWorker1 = value;
            }
        }

        internal virtual global::System.Windows.Forms.PictureBox pbPicture
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _pbPicture;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _pbPicture = value;
            }
        }

        internal virtual global::System.Windows.Forms.Panel Panel1
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Panel1;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button buttonConfigureRules
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _buttonConfigureRules;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = btConfigureRules_Click;
                var button = _buttonConfigureRules;
                if (button is not null)
                {
                    button.Click -= eventHandler;
                }

                _buttonConfigureRules = value;
                button = _buttonConfigureRules;
                if (button is not null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Button buttonAddPlus1
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _buttonAddPlus1;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = btAddPlus1_Click;
                var button = _buttonAddPlus1;
                if (button is not null)
                {
                    button.Click -= eventHandler;
                }

                _buttonAddPlus1 = value;
                button = _buttonAddPlus1;
                if (button is not null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.SplitContainer splitContainerMain
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _splitContainerMain;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _splitContainerMain = value;
            }
        }

        internal virtual global::System.Windows.Forms.DataGridView dataGridViewRules
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _dataGridViewRules;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.Windows.Forms.DataGridViewDataErrorEventHandler eventHandler = dataGridViewRules_DataError;
                var view = _dataGridViewRules;
                if (view is not null)
                {
                    view.DataError -= eventHandler;
                }

                _dataGridViewRules = value;
                view = _dataGridViewRules;
                if (view is not null)
                {
                    view.DataError += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.SplitContainer splitContainerSelectedRules
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _splitContainerSelectedRules;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _splitContainerSelectedRules = value;
            }
        }

        internal virtual global::System.Windows.Forms.SplitContainer splitContainerParameters
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _splitContainerParameters;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _splitContainerParameters = value;
            }
        }

        internal virtual LanmeNo.Revit.Extentions.VB.UserControlRuleParameters userControlRuleParametersData
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _userControlRuleParametersData;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = userControlRuleParametersData_Load;
                var control = _userControlRuleParametersData;
                if (control is not null)
                {
                    control.Load -= eventHandler;
                }

                _userControlRuleParametersData = value;
                control = _userControlRuleParametersData;
                if (control is not null)
                {
                    control.Load += eventHandler;
                }
            }
        }

        private global::System.Windows.Forms.TreeView _tvComponents;
        private global::System.Windows.Forms.Button _buttonLoadPlus;
        private global::System.Windows.Forms.Button _buttonRemovePlus;
        private global::System.Windows.Forms.DataGridView _dataGridViewSelectedComponents;
        private global::System.Windows.Forms.Button _buttonInsert2Model;
        private global::System.Windows.Forms.Label _labelInsertedElements;
        private global::System.Windows.Forms.Label _labelElementsInserted;
        private global::System.Windows.Forms.OpenFileDialog _ofLoad;
        private global::System.ComponentModel.BackgroundWorker _BackgroundWorker1;
        private global::System.Windows.Forms.PictureBox _pbPicture;
        private global::System.Windows.Forms.Panel _Panel1;
        private global::System.Windows.Forms.Button _buttonConfigureRules;
        private global::System.Windows.Forms.Button _buttonAddPlus1;
        private global::System.Windows.Forms.SplitContainer _splitContainerMain;
        private global::System.Windows.Forms.DataGridView _dataGridViewRules;
        private global::System.Windows.Forms.SplitContainer _splitContainerSelectedRules;
        private global::System.Windows.Forms.SplitContainer _splitContainerParameters;
        private global::LanmeNo.Revit.Extentions.VB.UserControlRuleParameters _userControlRuleParametersData;
        internal InsertElementsControler InsertElementsControler;
    }
}
