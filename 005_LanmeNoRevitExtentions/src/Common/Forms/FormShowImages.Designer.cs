using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    partial class FormShowImages
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ListViewImages = new ListView();
            TableLayoutPanel1 = new TableLayoutPanel();
            buttonCancel = new Button();
            buttonOK = new Button();
            ImageListImagesLarge = new ImageList(components);
            TableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // ListViewImages
            //
            ListViewImages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ListViewImages.HideSelection = false;
            ListViewImages.Location = new System.Drawing.Point(12, 12);
            ListViewImages.MultiSelect = false;
            ListViewImages.Name = "ListViewImages";
            ListViewImages.Size = new System.Drawing.Size(611, 253);
            ListViewImages.TabIndex = 4;
            ListViewImages.UseCompatibleStateImageBehavior = false;
            ListViewImages.DoubleClick += ListViewImages_DoubleClick;
            // 
            // TableLayoutPanel1
            // 
            TableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            TableLayoutPanel1.AutoSize = true;
            TableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            TableLayoutPanel1.ColumnCount = 2;
            TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            TableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
            TableLayoutPanel1.Controls.Add(buttonOK, 0, 0);
            TableLayoutPanel1.Location = new System.Drawing.Point(491, 271);
            TableLayoutPanel1.Name = "TableLayoutPanel1";
            TableLayoutPanel1.RowCount = 1;
            TableLayoutPanel1.RowStyles.Add(new RowStyle());
            TableLayoutPanel1.Size = new System.Drawing.Size(132, 29);
            TableLayoutPanel1.TabIndex = 6;
            // 
            // buttonCancel
            // 
            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonCancel.Location = new System.Drawing.Point(69, 3);
            buttonCancel.MinimumSize = new System.Drawing.Size(60, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(60, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            buttonOK.AutoSize = true;
            buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonOK.Location = new System.Drawing.Point(3, 3);
            buttonOK.MinimumSize = new System.Drawing.Size(60, 23);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(60, 23);
            buttonOK.TabIndex = 1;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ImageListImagesLarge
            // 
            ImageListImagesLarge.ColorDepth = ColorDepth.Depth8Bit;
            ImageListImagesLarge.ImageSize = new Size(128, 128);
            ImageListImagesLarge.TransparentColor = Color.Transparent;
            // 
            // FormShowImages
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(635, 312);
            Controls.Add(TableLayoutPanel1);
            Controls.Add(ListViewImages);
            Name = "FormShowImages";
            ShowIcon = false;
            Text = "FormShowImages";
            Load += new System.EventHandler(this.FormShowImages_Load);
            TableLayoutPanel1.ResumeLayout(false);
            TableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public ListView ListViewImages;
        public TableLayoutPanel TableLayoutPanel1;
        public Button buttonCancel;
        public Button buttonOK;
        public ImageList ImageListImagesLarge;
    }
}
