/*
 * Manages named configurations of the modeless Modify form's element browser, saving, overwriting,
 * renaming and deleting them on disk. Each configuration is a pair of files whose paths GetFiles
 * derives from the name. They are filled by copying the working parameters file and the working
 * grouping file from application data, after the name has been written into the grouping file.
 * Sort and filter state is stored under the same name through SerializeSortFilterController, or
 * renamed and deleted through SortFilterController. After a change, the saved-configuration combo
 * box is rebuilt with its SelectedIndexChanged handler detached, so the rebuild does not run the
 * handler.
 */
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using Ac.Mui;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    public class Modless_MulticonfigurationController : MultiConfigurationController2
    {
        public Modless_MulticonfigurationController(string ConfigurationFolder) : base(ConfigurationFolder)
        {

        }
        /// <summary>
        /// Reloads the browser's configuration, then reapplies sort and filter settings; that
        /// second step is skipped when no sort filter controller exists.
        /// </summary>
        public override void CloseDataRefresh()
        {
            _elementBrowser.RefreshConfiguration();
            if (_elementBrowser.FormMultiConfigurationController != null && _elementBrowser.FormMultiConfigurationController.SortFilterController != null)
            {
                _elementBrowser.FormMultiConfigurationController.SetSortFilter();
            }
        }
        /// <summary>
        /// Asks for a new name and writes a new configuration. If the dialog is cancelled, tbName
        /// stays null and goes to the validity check as is. An existing configuration file with the
        /// same name stops the save with a warning, so Save As never overwrites.
        /// </summary>
        public override void SaveFileAs()
        {
            string tbName = null;
            FormGetValue dialog = new FormGetValue(_buttonSaveAs.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref dialog);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                tbName = dialog.ReturnValue;
            }
            dialog.Dispose();

            // Проверяем имя файла на странность.
            if (tbName.IsFileNameValid(true))
            {
                string configurationFile = null;
                string seekFile = null;

                GetFiles(tbName, out configurationFile, out seekFile);
                if (File.Exists(configurationFile))
                {
                    MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", tbName),
                                                                        MessageBoxIcon.Warning);
                    return;
                }
                var parametersFile = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(_selectedParametersFileName);
                var groupingParameters = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(_groupingFileName);
                // The name is written into the working grouping file before that file is copied,
                // so the saved seek file carries its own name.
                ElementFilterSelected.SetConfigurationName(groupingParameters, tbName);
                _elementFilterSelected.ConfigurationName = tbName;
                LanmeNo.Utilities.InputOutputUtilities.CopyFile(parametersFile, configurationFile);
                LanmeNo.Utilities.InputOutputUtilities.CopyFile(groupingParameters, seekFile);

                SerializeSortFilterController(tbName);
                if (SortFilterController != null) SortFilterController.FromSelection = false;
                // The handler is detached while SetSavedConfiguration and SetConfigurationControls
                // rebuild the combo box, then attached again, so the rebuild does not run it.
                _comboBoxSavedConfiguration.SelectedIndexChanged -= new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);
                SetSavedConfiguration(null, null);
                SetConfigurationControls();
                _comboBoxSavedConfiguration.SelectedIndexChanged += new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Overwrites the selected configuration with the current working files. It falls back to
        /// SaveFileAs when the combo box has fewer than two entries, or when the selected entry is
        /// missing or has a DBNull Value. The old pair of files is deleted and replaced by fresh
        /// copies, and any error is shown in a message box.
        /// </summary>
        public override void SaveClick()
        {
            try
            {
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    SaveFileAs();
                    return;
                }
                var dataView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataView == null || dataView["Value"] is DBNull)
                {
                    SaveFileAs();
                    return;
                }
                string storedTxt = dataView["Value"].ToString();
                string configurationFile = null;
                string seekFile = null;
                GetFiles(storedTxt, out configurationFile, out seekFile);
                InputOutputUtilities.DeleteFile(configurationFile);
                InputOutputUtilities.DeleteFile(seekFile);
                var parametersFile = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(_selectedParametersFileName);
                var groupingParameters = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(_groupingFileName);
                ElementFilterSelected.SetConfigurationName(groupingParameters, storedTxt);
                InputOutputUtilities.CopyFile(parametersFile, configurationFile);
                InputOutputUtilities.CopyFile(groupingParameters, seekFile);
                // The sort filter state is saved under the combo box's SelectedValue, while the
                // files use the Value column of the selected row.
                SerializeSortFilterController(_comboBoxSavedConfiguration.SelectedValue.ToString());
            }
            catch (Exception ExceptionInst)
            {
                MessageBoxUtilities.ShowText(ExceptionInst.Message, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Renames the selected configuration: the old files are deleted, the new name is written
        /// into the working grouping file, and copies are made under the new name. Their contents
        /// come from the current working files, not from the old saved files. Does nothing with
        /// fewer than two entries or a DBNull Value.
        /// </summary>
        public override void RenameClick()
        {
            try
            {
                if (_comboBoxSavedConfiguration.Items.Count < 2) return;

                string storedTxt = null;
                var dataView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataView["Value"] is DBNull)
                {
                    return;
                }
                storedTxt = dataView["Value"].ToString();

                string tbName = null;
                FormGetValue dialog = new FormGetValue(_buttonRename.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
                SetSelectedValue(ref dialog);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    tbName = dialog.ReturnValue;
                }
                dialog.Dispose();

                // Проверяем имя файла на странность.
                if (tbName.IsFileNameValid(true))
                {
                    string configurationFile = null;
                    string seekFile = null;

                    // GetFiles is called twice: first with the old name to find the files to
                    // delete, then with the new name for the copies.
                    GetFiles(storedTxt, out configurationFile, out seekFile);
                    InputOutputUtilities.DeleteFile(configurationFile);
                    InputOutputUtilities.DeleteFile(seekFile);
                    var parametersFile = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(_selectedParametersFileName);
                    var groupingParameters = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(_groupingFileName);
                    ElementFilterSelected.SetConfigurationName(groupingParameters, tbName);
                    GetFiles(tbName, out configurationFile, out seekFile);
                    InputOutputUtilities.CopyFile(parametersFile, configurationFile);
                    InputOutputUtilities.CopyFile(groupingParameters, seekFile);

                    // Sort filter entries are keyed by singleCategory, so they are renamed only
                    // when a single category is set.
                    if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                        SortFilterController.Rename(singleCategory, storedTxt, tbName);

                    _elementFilterSelected.ConfigurationName = tbName;

                    _comboBoxSavedConfiguration.SelectedIndexChanged -= new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);
                    SetSavedConfiguration(null, null);
                    SetConfigurationControls();
                    _comboBoxSavedConfiguration.SelectedIndexChanged += new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);
                }
            }
            catch (Exception ExceptionInst)
            {
                // Removing and then adding leaves exactly one subscription whether the exception
                // struck while the handler was detached or attached, because removing a handler
                // that is not subscribed does nothing.
                _comboBoxSavedConfiguration.SelectedIndexChanged -= new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);
                _comboBoxSavedConfiguration.SelectedIndexChanged += new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);
                MessageBoxUtilities.ShowText(ExceptionInst.Message, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Deletes the configuration named by the combo box text. A selected entry with a DBNull
        /// Value is left alone; when no row is selected, the text is still used.
        /// </summary>
        public override void DeleteClick()
        {
            try
            {
                var dataView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataView != null && dataView["Value"] is DBNull)
                {
                    return;
                }
                string configurationName = _comboBoxSavedConfiguration.Text;
                string configurationFile = null;
                string seekFile = null;
                GetFiles(configurationName, out configurationFile, out seekFile);

                // Selection moves to the first entry before the files are removed. The handler is
                // still attached at this point, so any change of index runs it.
                _comboBoxSavedConfiguration.SelectedIndex = 0;
                InputOutputUtilities.DeleteFile(configurationFile);
                InputOutputUtilities.DeleteFile(seekFile);

                if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                    SortFilterController.Delete(singleCategory, configurationName);
                SetSavedConfiguration(null, null);
                SetConfigurationControls();
                // The browser configuration and its sort filter are then reloaded.
                CloseDataRefresh();
            }
            catch (Exception ExceptionInst)
            {
                MessageBoxUtilities.ShowText(ExceptionInst.Message, MessageBoxIcon.Error);
            }
        }
    }
}
