/*
 * Adapts the saved-configuration controller for the interference browser. Choosing an entry opens
 * a saved or default configuration, save-as copies the current parameter and grouping files under
 * a new name, and closing reloads the browser's parameters.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;

using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    public class Modify2MultiConfigurationControllerForInterference : MultiConfigurationController2
    {
        public Modify2MultiConfigurationControllerForInterference(string ConfigurationFolder) : base(ConfigurationFolder)
        {
        }
        /// <summary>
        /// Does nothing until IsLoaded is set, or when SelectedValue is a DataRowView. A non-empty
        /// value is opened as a saved configuration. An empty one falls back to the selected row
        /// and opens its FullPath only when IsDefault is true. Configuration controls are refreshed
        /// either way, and errors are shown in an error box.
        /// </summary>
        public override void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (IsLoaded)
                {
                    if(_comboBoxSavedConfiguration.SelectedValue is DataRowView)
                    { 
                        return;

                    }

                    if (!string.IsNullOrEmpty(Convert.ToString(this._comboBoxSavedConfiguration.SelectedValue)))
                    {
                        this.OpenConfiguration1(this._comboBoxSavedConfiguration.SelectedValue.ToString());
                    }
                    else
                    {
                        var item = this._comboBoxSavedConfiguration.SelectedItem as System.Data.DataRowView;
                        if (item != null)
                        {
                            if (DataSetUtilities.GetValueBool(item.Row, "IsDefault") == true)
                            {
                                this.OpenConfigurationDefault(item["FullPath"].ToString());
                            }
                        }
                    }
                    this.SetConfigurationControls();
                }
            }
            catch (System.Exception ex)
            {
                MessageBoxUtilities.ShowText(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A cancelled dialog leaves configName null, which is still passed to IsFileNameValid. If
        /// a file for the name exists, a warning is shown and nothing is written. Otherwise the
        /// configuration name is set on the current grouping file, both current files are copied to
        /// the new names, the sort and filter settings are saved under the name, and the browser is
        /// reloaded.
        /// </summary>
        public override void SaveFileAs()
        {
            string configName = null;
            var frm = new FormGetValue(_buttonSaveAs.Text, typeof(string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref frm);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                configName = frm.ReturnValue;
            }
            if (FileNameUtils.IsFileNameValid(configName, true))
            {
                string fileName = null;
                string groupingFileName = null;
                GetFiles(configName, out fileName, out groupingFileName);
                if (System.IO.File.Exists(fileName))
                {/*User already as such configuration*/
                    MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageConfiguration001", configName), MessageBoxIcon.Warning);
                }
                else
                {
                    string fileNameSourse = ApplicationData.GetFileName(this._selectedParametersFileName, ApplicationData.FileExistsAction.None);
                    string groupSourceFileName = ApplicationData.GetFileName(this._groupingFileName, ApplicationData.FileExistsAction.None);                    
                    ElementFilterSelected.SetConfigurationName(groupSourceFileName, configName);

                    InputOutputUtilities.CopyFile(fileNameSourse, fileName);
                    InputOutputUtilities.CopyFile(groupSourceFileName, groupingFileName);

                    this.SerializeSortFilterController(configName);

                    if (this.SortFilterController != null)
                    {
                        this.SortFilterController.FromSelection = false;
                    }

                    this.CloseDataRefresh();
                }
            }
        }

        /// <summary>
        /// FromSelection is cleared before the reload, so the browser is refreshed with it set to
        /// false.
        /// </summary>
        public override void CloseDataRefresh()
        {
            if (this.SortFilterController != null)
            {
                this.SortFilterController.FromSelection = false;
            }

            this._elementBrowser.ReloadSelectedParameterAndRefreshBidBrowser();
        }
    }
}
