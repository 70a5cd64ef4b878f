/*
 * Wraps one ElementFilterControl in a dialog. The constructors fill the control with the starting
 * selection and any hidden or fixed categories, the control's OK and Cancel events set the dialog
 * result, and FilterData reads the selection back once the dialog has closed. On load, the window
 * is placed by the mouse position.
 */
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.FormSettings;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.VB
{
    internal partial class FormConfgirueFilter
    {
        public FormConfgirueFilter(List<string> filter, IEnumerable<string> hiddenCategories = null, IEnumerable<string> fixedCategories = null)
        {
            Load += FormConfgirueFilter_Load;
            InitializeComponent();
            FormSettingsManager.LoadFormData(this);
            ElementFilterControl1.SetSelectedLevels(filter);
            ElementFilterControl1.HideLevels(hiddenCategories);
            // fixedCategories is passed on as an IList<string>; any other sequence is copied into a list.
            if (fixedCategories != null)
                ElementFilterControl1.FixCategories(fixedCategories as IList<string> ?? new List<string>(fixedCategories));

            // Adding a minimum size
            MinimumSize = ElementFilterControl1.MinimumSize;

            HelpRequested += OpenHelp;

            // Only this constructor localizes the title and buttons; the other one keeps the
            // designer's texts.
            Text = Localization.GetString("buttonConfigureGrouping");
            ElementFilterControl1.buttonCancel.Text = Localization.GetString("buttonCancel");
            ElementFilterControl1.buttonOK.Text = Localization.GetString("buttonOK");
            ElementFilterControl1.btMoveDown.Text = Localization.GetString("buttonMoveDown");
            ElementFilterControl1.btMoveUp.Text = Localization.GetString("buttonMoveUp");
        }

        public FormConfgirueFilter(List<string> fieldList, List<string> filter)
        {
            Load += FormConfgirueFilter_Load;
            InitializeComponent();
            FormSettingsManager.LoadFormData(this);
            ElementFilterControl1.SetSelectedLevels(fieldList, filter);
            HelpRequested += OpenHelp;
        }

        /// <summary>
        /// Read this after the dialog closes to get the selection the control holds.
        /// </summary>
        public List<string> FilterData => ElementFilterControl1.SelectedFilter;

        /// <summary>
        /// Setting DialogResult closes a modal dialog and makes ShowDialog return this value.
        /// </summary>
        private void ElementFilterControl1_OkClicked(object sender, EventArgs e) =>
            DialogResult = DialogResult.OK;

        private void ElementFilterControl1_CancelClicked(object sender, EventArgs e) =>
            DialogResult = DialogResult.Cancel;

        private void FormConfgirueFilter_Load(object sender, EventArgs e)
        {
            MyGUI.SetFormLocationByMouse(this);
        }
    }
}
