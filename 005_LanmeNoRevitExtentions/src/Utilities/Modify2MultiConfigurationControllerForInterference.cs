/*
 * Adapts the multi-configuration controller to the interference browser. Choosing a saved
 * configuration in the drop-down opens it, or opens the default for a row flagged IsDefault, and
 * then refreshes the configuration controls. Saving under a new name copies the current
 * selected-parameters file and grouping file to that configuration's files and stores the
 * sort-filter controller under the name. It then reloads the browser through CloseDataRefresh with
 * FromSelection cleared.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;

using Ac.Mui;

using LanmeNo.Common;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public class Modify2MultiConfigurationControllerForInterference : MultiConfigurationController2
    {
        public Modify2MultiConfigurationControllerForInterference(string ConfigurationFolder)
            : base(ConfigurationFolder)
        {
        }

        /// <summary>
        /// Does nothing until IsLoaded is true. A non-empty selected value is taken as the
        /// configuration to open. An empty one falls back to the selected row, whose FullPath is
        /// opened only when IsDefault is set. A null SelectedValue makes ToString throw, and the
        /// handler then exits through the catch without refreshing the controls.
        /// </summary>
        public override void comboBoxSavedConfiguration_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (IsLoaded)
                {
                    // The initialization of the drop down does not take place, if the item is a DataRowView. 
                    // This is set during the initialization.
                    if (_comboBoxSavedConfiguration.SelectedValue is DataRowView)
                    {
                        return;
                    }
                    else if (string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()) == false)
                    {
                        OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
                    }
                    else
                    {
                        DataRowView rowView = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                        if (rowView != null)
                        {
                            if (DataSetUtilities.GetValueBool(rowView.Row, "IsDefault") == true)
                            {
                                OpenConfigurationDefault(rowView["FullPath"].ToString());
                            }
                        }
                    }
                    SetConfigurationControls();
                }
            }
            catch (Exception)
            {
            }
        }

        public override void SaveFileAs()
        {
            string filename = null;
            // If the dialog is cancelled, filename stays null.
            FormGetValue fgv = new FormGetValue(_buttonSaveAs.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref fgv);
            if (fgv.ShowDialog() == DialogResult.OK)
            {
                filename = fgv.ReturnValue;
            }

            if (FileNameUtils.IsFileNameValid(filename, true) == true)
            {
                string ConfigurationFileNameAndPath = null;
                string GroupingFileName = null;

                // GetFiles derives from the name both the configuration file path and the grouping
                // file path that the working files are copied to.
                GetFiles(filename, out ConfigurationFileNameAndPath, out GroupingFileName);

                // An existing configuration of that name is never overwritten; the user gets a
                // warning and nothing is copied.
                if (File.Exists(ConfigurationFileNameAndPath) == true)
                {
                    MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", filename), MessageBoxIcon.Warning);
                    return;
                }

                string applicationSortAndFilter = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.ThrowIfDoesNotExist);

                // This needs to be outside the _SortFilterControll not to overwrite the opened configuration file.
                string sortAndFilterFileName = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.ThrowIfDoesNotExist);
                // The name is written into the working grouping file before the copy, so the
                // copied grouping file already carries the new configuration name.
                ElementFilterSelected.SetConfigurationName(sortAndFilterFileName, filename);

                InputOutputUtilities.CopyFile(applicationSortAndFilter, ConfigurationFileNameAndPath);
                InputOutputUtilities.CopyFile(sortAndFilterFileName, GroupingFileName);
                SerializeSortFilterController(filename);

                if (SortFilterController != null)
                {
                    SortFilterController.FromSelection = false;
                }

                this.CloseDataRefresh();
            }
        }

        /// <summary>
        /// Clears FromSelection before reloading the selected parameters and refreshing the
        /// browser, so the reload always runs with FromSelection false.
        /// </summary>
        public override void CloseDataRefresh()
        {
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }

            this._elementBrowser.ReloadSelectedParameterAndRefreshBidBrowser();
        }
    }
}
