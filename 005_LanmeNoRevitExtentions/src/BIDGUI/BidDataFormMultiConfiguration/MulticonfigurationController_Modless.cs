/*
 * Handles the Save, Save As, Rename and Delete commands for named layouts, each kept as a pair of
 * files whose paths GetFiles derives from the layout name. Saving always works the same way: the
 * working grouping file is stamped with the layout name, both working files from
 * ApplicationData.GetFileName are copied onto the named pair, and the sort settings are written
 * under that name. Rename and Delete change the named pair and, when a single category is set, the
 * matching sort settings through SortFilterController. After the files change, the saved-layout
 * list is refilled with its SelectedIndexChanged handler detached.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Ac.Mui;

using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration
{
    public class MulticonfigurationController_Modless : MultiConfigurationController
    {
        public MulticonfigurationController_Modless(string ConfigurationFolder) : base(ConfigurationFolder) { }

        /// <summary>
        /// Reapplies sort and filter settings through the form's controller, and does nothing
        /// unless both that controller and its SortFilterController exist.
        /// </summary>
        public override void CloseDataRefresh()
        {
            if (_bidData.FormMultiConfigurationController != null && _bidData.FormMultiConfigurationController.SortFilterController != null)
            {
                _bidData.FormMultiConfigurationController.SetSortFilter();
            }
        }

        /// <summary>
        /// Asks for a new name and refuses it if a layout of that name already exists. Otherwise it
        /// stores the working files under the name and makes that name the current configuration
        /// name.
        /// </summary>
        public override void SaveFileAs()
        {
            string filename = null;

            FormGetValue form = new FormGetValue(_buttonSaveAs.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref form);

            if (form.ShowDialog() == DialogResult.OK)
                filename = form.ReturnValue;

            // A cancelled dialog leaves filename null, and only a name that passes IsFileNameValid
            // goes on.
            if (FileNameUtils.IsFileNameValid(filename, true))
            {
                string selectedParametersFileName_New;
                string groupingFileName_New;
                GetFiles(filename, out selectedParametersFileName_New, out groupingFileName_New);

                // Only the selected-parameters file is checked. If it exists, the save stops with
                // a warning, so Save As does not overwrite an existing layout here.
                if (System.IO.File.Exists(selectedParametersFileName_New))
                {
                    MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", new object[] { filename }), MessageBoxIcon.Warning);
                    return;
                }

                // These working files hold the current layout and are the source of every copy
                // below.
                string selectedParametersFileName = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.Exception);
                string groupingFileName = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.Exception);

                // The name is written into the working grouping file before the copy, so the copy
                // under the new name carries it.
                ElementFilterSelected.SetConfigurationName(groupingFileName, filename);
                _elementFilterSelected.ConfigurationName = filename;

                LanmeNo.Utilities.InputOutputUtilities.CopyFile(selectedParametersFileName, selectedParametersFileName_New);
                LanmeNo.Utilities.InputOutputUtilities.CopyFile(groupingFileName, groupingFileName_New);

                // Sort settings are stored under the same name once both files have been copied.
                SerializeSortFilterController(filename);

                if (SortFilterController != null)
                {
                    SortFilterController.FromSelection = false;
                }

                // Detaching the handler keeps the list refresh below from running the
                // selection-changed logic; it is reattached once the refresh finishes.
                _comboBoxSavedConfiguration.SelectedIndexChanged -= comboBoxSavedConfiguration_SelectedIndexChanged;

                SetSavedConfiguration(null, null, "");
                SetConfigurationControls();

                _comboBoxSavedConfiguration.SelectedIndexChanged += comboBoxSavedConfiguration_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Overwrites the selected layout with the working files, or falls back to Save As when
        /// there is nothing to overwrite. An exception during the save is shown as an error
        /// message.
        /// </summary>
        public override void SaveClick()
        {
            try
            {
                // With fewer than two entries in the list, Save behaves as Save As.
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    SaveFileAs();
                    return;
                }

                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;

                if (drv != null)
                {
                    // An entry with a DBNull Value has no file name, so Save falls back to Save
                    // As.
                    if (drv["Value"] is DBNull)
                    {
                        SaveFileAs();
                        return;
                    }

                    string filename = drv["Value"].ToString();
                    string selectedParametersFileName_New;
                    string groupingFileName_New;
                    GetFiles(filename, out selectedParametersFileName_New, out groupingFileName_New);
                    // The existing pair is deleted first and then refilled from the working files,
                    // so the named files end up as copies of the working files.
                    string selectedParametersFileName = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.Exception);
                    string groupingFileName = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.Exception);

                    InputOutputUtilities.DeleteFile(selectedParametersFileName_New);
                    InputOutputUtilities.DeleteFile(groupingFileName_New);

                    // The working grouping file is stamped with the selected name before it is
                    // copied, just as in Save As.
                    ElementFilterSelected.SetConfigurationName(groupingFileName, filename);

                    LanmeNo.Utilities.InputOutputUtilities.CopyFile(selectedParametersFileName, selectedParametersFileName_New);
                    LanmeNo.Utilities.InputOutputUtilities.CopyFile(groupingFileName, groupingFileName_New);

                    SerializeSortFilterController(_comboBoxSavedConfiguration.SelectedValue.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowText(ex.Message, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Renames the selected layout: it asks for a new name, removes the old pair, writes the
        /// working files under the new name, moves the sort settings and makes the new name
        /// current. The new files are copies of the working files, not of the old pair.
        /// </summary>
        public override void RenameClick()
        {
            try
            {
                // There is nothing to rename when the list holds fewer than two entries or the
                // selection has a DBNull Value.
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    return;
                }

                string filename = null;

                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv["Value"] is DBNull)
                {
                    return;
                }

                filename = drv["Value"].ToString();

                string filenameNew = null;

                FormGetValue form = new FormGetValue(_buttonRename.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
                SetSelectedValue(ref form);

                if (form.ShowDialog() == DialogResult.OK)
                    filenameNew = form.ReturnValue;

                // If the dialog is cancelled or the name is invalid, nothing is deleted or
                // written.
                if (FileNameUtils.IsFileNameValid(filenameNew, true))
                {
                    string selectedParametersFileName_New;
                    string groupingFileName_New;
                    GetFiles(filenameNew, out selectedParametersFileName_New, out groupingFileName_New);

                    if (!string.Equals(filename, filenameNew, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(selectedParametersFileName_New))
                    {
                        MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", new object[] { filenameNew }), MessageBoxIcon.Warning);
                        return;
                    }

                    string selectedParametersFileName;
                    string groupingFileName;
                    GetFiles(filename, out selectedParametersFileName, out groupingFileName);

                    string selectedParametersFileName_Default = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.Exception);
                    string groupingFileName_Default = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.Exception);

                    InputOutputUtilities.DeleteFile(selectedParametersFileName);
                    InputOutputUtilities.DeleteFile(groupingFileName);

                    ElementFilterSelected.SetConfigurationName(groupingFileName_Default, filenameNew);

                    LanmeNo.Utilities.InputOutputUtilities.CopyFile(selectedParametersFileName_Default, selectedParametersFileName_New);
                    LanmeNo.Utilities.InputOutputUtilities.CopyFile(groupingFileName_Default, groupingFileName_New);

                    // Sort settings move only when a single category is set; otherwise the entry
                    // for the old name is left as it is.
                    if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                    {
                        SortFilterController.Rename(singleCategory, filename, filenameNew);
                    }

                    _elementFilterSelected.ConfigurationName = filenameNew;

                    _comboBoxSavedConfiguration.SelectedIndexChanged -= comboBoxSavedConfiguration_SelectedIndexChanged;

                    SetSavedConfiguration(null, null, "");
                    SetConfigurationControls();

                    _comboBoxSavedConfiguration.SelectedIndexChanged += comboBoxSavedConfiguration_SelectedIndexChanged;
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowText(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the layout named by the combo box text. It then removes that layout's sort
        /// settings for the single category, refreshes the list and reapplies sorting. Entries with
        /// a DBNull Value are ignored, and errors are swallowed.
        /// </summary>
        public override void DeleteClick()
        {
            try
            {
                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv != null && drv["Value"] is DBNull)
                {
                    return;
                }

                // The name is read before SelectedIndex is reset below, because the reset changes
                // the combo box text.
                string filename = _comboBoxSavedConfiguration.Text;

                string selectedParametersFileName;
                string groupingFileName;
                GetFiles(filename, out selectedParametersFileName, out groupingFileName);

                // If the index changes, SelectedIndexChanged runs with its handler still attached,
                // before the files are removed.
                _comboBoxSavedConfiguration.SelectedIndex = 0;

                InputOutputUtilities.DeleteFile(selectedParametersFileName);
                InputOutputUtilities.DeleteFile(groupingFileName);

                if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                {
                    SortFilterController.Delete(singleCategory, filename);
                }

                SetSavedConfiguration(null, null, "");
                SetConfigurationControls();

                // Sort and filter settings are reapplied last, after the deleted layout's sort
                // entry is gone.
                CloseDataRefresh();
            }
            catch (Exception)
            {
            }
        }
    }
}
