/*
 * Reads a calculation-standard name from the project's Project Information element and can let the
 * user pick a new one from the subfolders of a library folder. GetDirectory reads the "Calculation
 * Standard" parameter into the shared static _defaultNormative. It returns that value when asked
 * to. Otherwise it lists the non-underscore subfolders in a selection dialog, with the stored
 * value preselected, and can bind a shared parameter and write the choice back. SetDirectory is
 * GetDirectory with writing turned on. Every method swallows its exceptions and returns null or
 * false instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.Common.Model;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.FileUtils;
using Autodesk.Revit.DB;
using RevitProperties = LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition;

namespace LanmeNo.Revit.Extentions.Common.Normatives
{
    public class CalculationStandard
    {
        /// <summary>
        /// Used as the name looked up on Project Information, as the shared parameter definition
        /// name and as its dictionary key, so all three stay in step.
        /// </summary>
        public static string CalculationStandard_ParameterName = "Calculation Standard";

        private static string _subFolder = "Normatives";
        /// <summary>
        /// Set to null and then refilled on every GetDirectory call, so the form handler below only
        /// sees the value from the latest read.
        /// </summary>
        private static string _defaultNormative = null;

        /// <summary>
        /// For example, "C:\Lib" gives "C:\Lib\Normatives"; if Path.Combine throws, for instance on
        /// a null path, the result is null.
        /// </summary>
        public static string GetNormativeLibraryPath(string libraryPath)
        {
            try
            {
                return Path.Combine(libraryPath, _subFolder);
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        /// <summary>
        /// Forces the dialog and the write: true only when the user picked a non-blank name. A
        /// failed write is swallowed inside GetDirectory, so true does not prove the value was
        /// stored.
        /// </summary>
        public static bool SetDirectory(Document document, string libraryPathNormatives)
        {
            try
            {
                if (GetDirectory(document, libraryPathNormatives, false, true) != null) return true;
            }
            catch (Exception ex)
            {

            }

            return false;
        }

        public static string GetDirectory(Document document, string libraryPathNormatives, bool returnProjectInformation, bool writeProjectInformation)
        {
            // Same as the full overload with getOnlyExisting set to false.
            return GetDirectory(document, libraryPathNormatives, returnProjectInformation, writeProjectInformation, false);
        }

        public static string GetDirectory(Document document, string libraryPathNormatives, bool returnProjectInformation, bool writeProjectInformation, bool getOnlyExisting)
        {
            try
            {
                // Cleared first so a stale value from an earlier document cannot leak into this
                // call when the parameter is missing.
                _defaultNormative = null;

                Parameter b = ElementUtils.ParameterUtilsAc.GetParameter(document.ProjectInformation, CalculationStandard_ParameterName);
                if (b != null)
                {
                    _defaultNormative = b.AsString();
                }

                // For example, with "EC2" stored and returnProjectInformation true, "EC2" is
                // returned and no dialog is shown.
                if (returnProjectInformation && _defaultNormative != null)
                {
                    return _defaultNormative;
                }

                // Stops before any UI is shown; reached when nothing was returned above.
                if (getOnlyExisting) return null;

                List<DisplayModel<string>> listSource = new List<DisplayModel<string>>();
                // Throws if the folder does not exist; the outer catch then turns that into null.
                string[] dirs = Directory.GetDirectories(libraryPathNormatives);
                foreach (string dir in dirs)
                {
                    string f = Path.GetFileName(dir);
                    // Folders whose name starts with '_' are left out of the choice list.
                    if (f[0] == '_') continue;
                    listSource.Add(f.ToDisplayModel(f));
                }

                string title = Ac.Mui.Localization.GetString("globalCaptionProjectData") + " - " + Ac.Mui.Localization.GetString("globalCaptionGetFolder", "Get Folder");
                var listShower = new SelectItemWithListViewShower<string>(
                    new SelectItemViewModel<string>(listSource, _defaultNormative != null ? listSource.Find(x => x.Value == _defaultNormative) : null), title, true);
                string newStandard = listShower.Show();

                // Cancel or a blank choice returns null and writes nothing.
                if (string.IsNullOrWhiteSpace(newStandard))
                {
                    return null;
                }

                if (writeProjectInformation)
                {
                    try
                    {
                        Dictionary<string, RevitProperties> _definitions = new Dictionary<string, RevitProperties>();

                        //Category Project Information
                        CategorySet instanceBinding = new CategorySet();
                        // The shared parameter is bound only to the Project Information category.
                        instanceBinding.Insert(document.Settings.Categories.get_Item(BuiltInCategory.OST_ProjectInformation));

                        RevitProperties standardProp = new RevitProperties(CalculationStandard_ParameterName, SpecTypeId.String.Text,
                            instanceBinding, true);

                        _definitions.Add(CalculationStandard_ParameterName, standardProp);

                        SharedParameters.CreateSharedParametersNew(document, "CalculationStandard.txt", "CalculationStandard", _definitions, true, false, false, false, false, false);

                        // The document is regenerated between binding the parameter and setting
                        // its value, and again afterwards.
                        ElementUtils.DocumentRefreshUtils.RegenerateDocument(document);

                        ElementUtils.ParameterUtilsAc.SetParameterValue(document.ProjectInformation, CalculationStandard_ParameterName, newStandard);

                        ElementUtils.DocumentRefreshUtils.RegenerateDocument(document);
                    }
                    catch
                    {

                    }
                }

                return newStandard;
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        /// <summary>
        /// Moves the current cell of a FormShowData grid to the row whose "Directories" cell equals
        /// _defaultNormative. It depends on GetDirectory having filled that field first.
        /// </summary>
        private static void GetDirectory_FormAfterShown(object sender, EventArgs e)
        {
            try
            {
                if (_defaultNormative != null)
                {
                    FormShowData f = sender as FormShowData;
                    if (f != null)
                    {
                        foreach (DataGridViewRow row in f.dataGrid.Rows)
                        {
                            try
                            {
                                // A null cell value throws here; the per-row catch skips that row
                                // and goes on checking the others.
                                if (row.Cells["Directories"].Value.ToString() == _defaultNormative)
                                {
                                    f.dataGrid.CurrentCell = row.Cells["Directories"];
                                    break;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
