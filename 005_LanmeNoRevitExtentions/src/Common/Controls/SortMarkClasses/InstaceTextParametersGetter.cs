/*
 * Lets a user pick a visible, writable parameter of a Revit category from a modal grid dialog, and
 * creates a new shared parameter when the user picks the special create-new row. The collectors
 * walk every element of a category returned by CollectorUtils and read each element's parameters.
 * They filter them by visibility, read-only state, data or storage type and shared status, and key
 * them by definition name, so the first parameter that passes for a name wins. PrepareDataTable or
 * PrepareDataTableForSortMark turns that dictionary into rows, which the picker methods show in
 * FormShowData; a double-click there closes the dialog with OK. The chosen row's text is returned,
 * or is passed to CreateSharedParameterUi, which asks for a name and group in a WPF dialog and
 * writes the definition through SharedParameters. In the pickers, a cancel, an empty selection or
 * a failure inside the selection loop yields an empty string.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.ValidationRules;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    /// <summary>
    /// All members are static, and the only state is the tools4RevitSharedFile field, which is read
    /// when a new shared parameter is written.
    /// </summary>
    public class InstaceTextParametersGetter
    {
        /// <summary>
        /// Overload for callers that do not need the internal name. It passes a throwaway ref
        /// variable and keeps the default group, so the dialog lists only visible, writable text
        /// parameters, hides the message label and sizes itself automatically.
        /// </summary>
        public static string GetTextParameter(Document doc, Category category, string sharedParameterGroup = "SortMark")
        {
            // The initial value does not matter: the callee assigns it only after a row is chosen,
            // and the result is dropped here anyway.
            string refencedParameter = "";
            return GetTextParameter(doc, category, ref refencedParameter, sharedParameterGroup);
        }
        /// <summary>
        /// Sets internalName for built-in parameters
        /// </summary>
        public static string GetTextParameter(Document doc, Category category,ref string internalName, string sharedParameterGroup = "SortMark",string formCaption=null,int formWidth=0 , string msg = "" )
        {
            // Only a null, empty or whitespace group is replaced by the component name from
            // ConfigAppDomain; the "SortMark" default applies only when the argument is omitted.
            // The group is used only if the user goes on to create a new shared parameter.
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = ConfigAppDomain.GetComponentName();
            // Only parameters whose data type is plain text are listed. The dictionary is kept
            // because, after the dialog closes, it is used to look up the built-in enum of the
            // chosen name.
            var allParameters = GetAllVisibleInstanceParameters(doc, category, SpecTypeId.String.Text);
            // PrepareDataTable adds the create-new row and sorts the default view by name, so that
            // row appears in alphabetical position among the real parameters.
            DataTable dtParameters = PrepareDataTable(allParameters);
            string caption = Ac.Mui.Localization.GetString("SelectParameterForm");
            string columnByPconfigHeader = Ac.Mui.Localization.GetString("globalCaptionParameter");
            string columnNameHeader = Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "] ";
            // The grid is bound to the sorted DefaultView, so rows appear in name order. Cells are
            // read back below by the table column names "Parameter Name" and "ByConfiguration".
            Common.Forms.FormShowData dialog = new Common.Forms.FormShowData(dtParameters.DefaultView, caption, System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect, new[] { true, false, false }, new int[] { 0 }, new[] {  columnNameHeader, columnByPconfigHeader }, 0);
            // Double-clicking a cell closes the form with OK, so a double-click both selects the
            // row and confirms it.
            dialog.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            // With MultiSelect off, at most one row is selected, so the loop after ShowDialog
            // processes a single row.
            dialog.dataGrid.MultiSelect = false;
            // When a message is given, it takes the place of the dialog's selection explanation;
            // with no message, the label is hidden.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                dialog._msg.Text = msg;
                dialog.SetStatisticsEvent += Form_SetStatisticsEvent;
                dialog.ShowSelectionExplanation = false;
            }
            else
            {
                dialog._msg.Visible = false;
            }
            if (!string.IsNullOrEmpty(formCaption))
            {
                dialog.Text = formCaption;
            }
            // A positive width fixes the form width. Zero or a negative value lets the form size
            // itself to its content instead.
            if (formWidth > 0)
            {
                dialog.Width = formWidth;
            }else
            {
                dialog.AutoSize = true;
            }
            // Only OK continues. Any other dialog result returns an empty string and leaves
            // internalName unchanged.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (System.Windows.Forms.DataGridViewRow row in dialog.dataGrid.SelectedRows)
                {
                    try
                    {
                        // Value.ToString() throws on a null cell value. The catch below then moves
                        // to the next selected row, and with a single selection the method ends by
                        // returning an empty string.
                        string parameter = row.Cells["Parameter Name"].Value.ToString();
                        // A row with a non-blank ByConfiguration value returns that value instead
                        // of the displayed name. Rows built by PrepareDataTable leave that column
                        // unset, so their value reads as empty and they fall through to the
                        // create-new check.
                        if(row.Cells["ByConfiguration"].Value!=null && !string.IsNullOrWhiteSpace(row.Cells["ByConfiguration"].Value.ToString()))
                        {
                            parameter = row.Cells["ByConfiguration"].Value.ToString();
                        }else if (parameter == Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            // Matching is by text, so a real parameter named exactly like the
                            // create-new caption also takes this path. If the creation dialog is
                            // cancelled, the name becomes an empty string, the lookup below finds
                            // no such key, and internalName and the result are both empty.
                            parameter = CreateSharedParameterUi(doc, category, SpecTypeId.String.Text, sharedParameterGroup);
                        }
                            // For a built-in parameter, internalName receives the BuiltInParameter
                            // enum name, which does not change with the language of the Revit
                            // labels. An entry whose BuiltinParam is INVALID, or a name not in the
                            // dictionary, falls back to the display name; a newly created
                            // parameter is such a name, since it was not present when the
                            // dictionary was collected.
                            if (allParameters.ContainsKey(parameter) && allParameters[parameter].BuiltinParam != BuiltInParameter.INVALID)
                        {
                            internalName = allParameters[parameter].BuiltinParam.ToString();
                        }
                        else
                        {
                            internalName = parameter;
                        }
                        // The first selected row that is processed without an exception decides
                        // the result.
                        return parameter;
                    }
                    catch { }
                }
            }
            else
            {
                return "";
            }

            // Reached when OK was returned with no selected row, or when every selected row threw
            // inside the try.
            return "";
        }
        /// <summary>
        /// File name handed to SharedParameters when a new parameter is created and the
        /// current-shared-file setting is off, or is on while the application has no shared
        /// parameters file set. It is public and mutable, so changing it affects every later
        /// creation.
        /// </summary>
        public static string tools4RevitSharedFile = "T4R_SharedParameters.txt";
        /// <summary>
        /// A null category gives a null list, which CreateNewSharedParamter treats as binding the
        /// new parameter to every category that allows bound parameters, not to none.
        /// </summary>
        public static string CreateSharedParameterUi(Document doc,Category cat,ForgeTypeId paramType,string sharedParameterGroup = "SortMark" )
        {
            List<Category> cats = cat == null ? null : new List<Category>() { cat };

            return CreateSharedParameterUi(doc, cats, paramType, sharedParameterGroup);
        }
        /// <summary>
        /// The name box must pass StringNotEmptyValidationRule, with the localized message. On
        /// confirmation the parameter is created and bound before its name is returned; on cancel
        /// nothing is written and an empty string is returned.
        /// </summary>
        public static string CreateSharedParameterUi(Document doc, List<Category> cats, ForgeTypeId paramType, string sharedParameterGroup = "SortMark")
        {
            var groups = new List<DisplayModel<ForgeTypeId>>();
            // Each group ForgeTypeId is wrapped with its localized Revit label, so the combobox
            // shows text while SelectedItem.Value still yields the ForgeTypeId passed on as the
            // parameter's group.
            GetArchitecturalParametersGroup().ForEach(x => groups.Add(x.ToDisplayModel(LabelUtils.GetLabelForGroup(x))));
            var createSharedParameterUi = GetValueComboboxWithTextViewModel<string,ForgeTypeId>.Create(groups);
            // SetTextValueValidation returns a view model, and the result is reassigned, so the
            // label settings below and the reads after ShowDialog all use the returned instance.
            createSharedParameterUi = createSharedParameterUi.SetTextValueValidation(new StringNotEmptyValidationRule() { EmptyStringMessage = Ac.Mui.Localization.GetString("messagePleaseEnterName") });
            createSharedParameterUi.TextValueLabel = Ac.Mui.Localization.GetString("globalCaptionSharedParameterName") + ":";
            createSharedParameterUi.ComboboxLabel = Ac.Mui.Localization.GetString("globalCaptionSharedParameterGroup") + ":";
            createSharedParameterUi.TextValueWatermark = Ac.Mui.Localization.GetString("globalCaptionParameterName") + "...";

            // The window is built from the view model, so after ShowDialog the typed name and the
            // chosen group are read back from createSharedParameterUi rather than from the window.
            var w = (System.Windows.Window)GetValueComboboxWithText.Create(createSharedParameterUi);

            w.Title = Ac.Mui.Localization.GetString("globalCaptionCreateSharedParameter");

            // WPF ShowDialog returns a nullable bool. Only true counts as confirmation; false or
            // null both return an empty string without creating anything.
            if (w.ShowDialog() == true)
            {
                // Creation happens before the name is returned. An exception from it propagates to
                // the caller, where the picker loops catch it and return an empty string.
                CreateNewSharedParamter(doc, createSharedParameterUi.TextValue, createSharedParameterUi.SelectedItem.Value, sharedParameterGroup, paramType, cats);
                return createSharedParameterUi.TextValue;
            }
            else
            {
                return "";
            }
        }

        private static void Form_SetStatisticsEvent(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Same picker flow as GetParameter, but the candidates come from the collector overload
        /// without a type filter, so writable visible parameters of every data type are offered.
        /// Here parameterType only labels the name column and sets the type of a newly created
        /// shared parameter. A blank caption falls back to the localized default title.
        /// </summary>
        public static string GetAllVisibleNotReadOnlyParameters(Document doc,Category category, string sharedParameterGroup = "", ForgeTypeId parameterType = null,string caption="")
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = ConfigAppDomain.GetComponentName();
            var allParameters = GetAllVisibleInstanceParameters(doc,category);
            DataTable dtParameters = PrepareDataTable(allParameters);
            caption = string.IsNullOrWhiteSpace(caption) ? Ac.Mui.Localization.GetString("SelectParameterForm") : caption;
            string columnNameHeader = Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(parameterType) + "]";
            string columnByPconfigHeader =Ac.Mui.Localization.GetString("globalCaptionParameter");
            Common.Forms.FormShowData dialog = new Common.Forms.FormShowData(dtParameters.DefaultView, caption, System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect, new[] { true, false,false}, new  int[] { 0 }, new[] { columnNameHeader , columnByPconfigHeader },0);
            dialog.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            dialog.dataGrid.MultiSelect = false;
            dialog.AutoSize = true;
            // On OK, the name from the selected row is returned as displayed; unlike
            // GetTextParameter, no internal name or ByConfiguration value is read.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (System.Windows.Forms.DataGridViewRow row in dialog.dataGrid.SelectedRows)
                {
                    try
                    {
                        string parameter = row.Cells["Parameter Name"].Value.ToString();
                      
                        // Choosing the create-new row returns whatever CreateSharedParameterUi
                        // returns, which is empty when that dialog is cancelled.
                        if(parameter == Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            return CreateSharedParameterUi( doc,category,parameterType,sharedParameterGroup);
                        }
                        return parameter;
                    }
                    catch { }
                }
            }
            else
            {
                return "";
            }

            return "";
        }

        /// <summary>
        /// Picker restricted to parameters whose data type equals parameterType, which defaults to
        /// text when null. It returns the display name of the chosen row, the name of a new shared
        /// parameter bound to this category, or an empty string.
        /// </summary>
        public static string GetParameter(Document doc, Category category, string sharedParameterGroup = "", ForgeTypeId parameterType = null)
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = ConfigAppDomain.GetComponentName();
            var allParameters = GetAllVisibleInstanceParameters(doc, category,parameterType);
            DataTable dtParameters = PrepareDataTable(allParameters);
            string caption = Ac.Mui.Localization.GetString("SelectParameterForm");
            string columnNameHeader = Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(parameterType) + "]";
            string columnByPconfigHeader = Ac.Mui.Localization.GetString("globalCaptionParameter");
            Common.Forms.FormShowData dialog = new Common.Forms.FormShowData(dtParameters.DefaultView, caption, System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect, new[] { true, false,false }, new int[] { 0 }, new[] { columnNameHeader , columnByPconfigHeader },0);
            dialog.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            dialog.dataGrid.MultiSelect = false;
            dialog.AutoSize = true;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (System.Windows.Forms.DataGridViewRow row in dialog.dataGrid.SelectedRows)
                {
                    try
                    {
                        string parameter = row.Cells["Parameter Name"].Value.ToString();

                        if (parameter == Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            return CreateSharedParameterUi(doc, category, parameterType, sharedParameterGroup);
                        }
                        return parameter;
                    }
                    catch { }
                }
            }
            else
            {
                return "";
            }

            return "";
        }
        /// <summary>
        /// Multi-category variant. Each category is collected separately and merged by name, so
        /// when two categories have a parameter of the same name, the entry from the earlier
        /// category in the list is kept. A null list throws at the foreach before any dialog is
        /// shown.
        /// </summary>
        public static string GetParameter(Document doc, List<Category> categorys, string sharedParameterGroup = "", ForgeTypeId parameterType = null)
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = ConfigAppDomain.GetComponentName();
            var allParameters = new Dictionary<string, ParameterInfo>();
            foreach (var category in categorys)
            {
                // The type filter is applied per category by the collector overload, so the merged
                // dictionary holds only parameters of parameterType.
                foreach (var pair in GetAllVisibleInstanceParameters(doc, category, parameterType))
                {
                    // ContainsKey guards Add, which would throw ArgumentException on a duplicate
                    // name.
                    if (!allParameters.ContainsKey(pair.Key)) allParameters.Add(pair.Key, pair.Value);
                }
            }
            DataTable dtParameters = PrepareDataTable(allParameters);
            string caption = Ac.Mui.Localization.GetString("SelectParameterForm");
            string columnNameHeader = Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(parameterType) + "]";
            string columnByPconfigHeader = Ac.Mui.Localization.GetString("globalCaptionParameter");
            Common.Forms.FormShowData dialog = new Common.Forms.FormShowData(dtParameters.DefaultView, caption, System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect, new[] { true, false,false }, new int[] { 0 }, new[] { columnNameHeader, columnByPconfigHeader },0);
            dialog.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            dialog.dataGrid.MultiSelect = false;
            dialog.AutoSize = true;
            // MultiSelect was set to false just above, so this branch always runs and this picker
            // always hides the message label.
            if (!dialog.dataGrid.MultiSelect)
            {
                dialog._msg.Visible = false;
            }
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (System.Windows.Forms.DataGridViewRow row in dialog.dataGrid.SelectedRows)
                {
                    try
                    {
                        string parameter = row.Cells["Parameter Name"].Value.ToString();
                       
                        if (parameter == Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            // Passing the whole list binds the new parameter to every given
                            // category that allows bound parameters, not only to one of them.
                            return CreateSharedParameterUi(doc, categorys, parameterType, sharedParameterGroup);
                        }
                        return parameter;
                    }
                    catch { }
                }
            }
            else
            {
                return "";
            }

            return "";
        }


        /// <summary>
        /// Picker limited to shared parameters of parameterType: the collector is called with true
        /// for its shared-only flag, so built-in and non-shared parameters are left out. A blank
        /// caption or columnHeader falls back to the localized defaults, and the default header
        /// names the type's label.
        /// </summary>
        public static string GetParameterOnlyShared(Document doc, Category category, string sharedParameterGroup = "", ForgeTypeId parameterType = null, string caption = "",bool onlyShared = false,string columnHeader="")
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = ConfigAppDomain.GetComponentName();
            var allParameters = GetAllVisibleInstanceParameters(doc, category,parameterType,true);
            DataTable dtParameters = PrepareDataTable(allParameters);
            caption = string.IsNullOrWhiteSpace(caption) ? Ac.Mui.Localization.GetString("SelectParameterForm") : caption;
            string columnByPconfigHeader = Ac.Mui.Localization.GetString("globalCaptionParameter");
            if (string.IsNullOrWhiteSpace(columnHeader))
            {
                columnHeader = Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(parameterType) + "]";
            }
            Common.Forms.FormShowData dialog = new Common.Forms.FormShowData(dtParameters.DefaultView, caption, System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect, new[] { true, false,false }, new int[] { 0 }, new[] { columnHeader, columnByPconfigHeader },0);
            dialog.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            dialog.dataGrid.MultiSelect = false;
            dialog.AutoSize = true;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (System.Windows.Forms.DataGridViewRow row in dialog.dataGrid.SelectedRows)
                {
                    try 
                    {
                        string parameter = row.Cells["Parameter Name"].Value.ToString();
                        if (parameter == Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            return CreateSharedParameterUi(doc, category, parameterType, sharedParameterGroup);
                        }
                        return parameter;
                    }
                    catch { }
                }
            }
            else
            {
                return "";
            }

            return "";
        }
        /// <summary>
        /// Shared double-click handler for every picker. Setting DialogResult to OK before closing
        /// makes the pending ShowDialog return OK, and full-row selection means the double-clicked
        /// row is the selected row read as the user's choice.
        /// </summary>
        public static void FormShowData_CellDoubleClick(Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            var senderGrid = sender as System.Windows.Forms.DataGridView;
            senderGrid.FindForm().DialogResult = System.Windows.Forms.DialogResult.OK;
            senderGrid.FindForm().Close();
        }
        /// <summary>
        /// Reads the "LanmeNo.Revit.Extentions.UseCurrentSharedFile" setting, with "false" as the
        /// default. bool.Parse accepts "true" or "false" in any case, with surrounding whitespace.
        /// Any other text, such as "1" or "yes", throws FormatException, which the catch turns into
        /// false, as it does any error while reading the setting.
        /// </summary>
        private static bool IfToUseCurrentSharedFile()
        {
            try
            {
                return bool.Parse(ConfigAppDomain.GetValue("LanmeNo.Revit.Extentions.UseCurrentSharedFile", "false"));
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Builds the category binding set and a single shared definition, then hands them to
        /// SharedParameters.CreateSharedParametersNew. The shared parameters file is chosen from
        /// IfToUseCurrentSharedFile and the application's current file name.
        /// </summary>
        private static void CreateNewSharedParamter(Document doc, string parameterName, ForgeTypeId parameterGroup, string sharedParameterGroup = "SortMark", ForgeTypeId parameterType = null,List<Category> defaultCategorys = null)
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            Categories categories = doc.Settings.Categories;
            CategorySet bindingSet = new CategorySet();
            // A null list binds the parameter to every built-in category that exists in the
            // document and allows bound parameters. An empty list leaves the binding set empty.
            if (defaultCategorys == null)
            {
                // Enum.GetValues yields every BuiltInCategory value, including ones the document's
                // categories cannot resolve. A null result or an exception is skipped, so one such
                // value does not stop the loop.
                foreach (BuiltInCategory item in Enum.GetValues(typeof(BuiltInCategory)))
                {
                    try
                    {
                        Category cat = categories.get_Item(item);
                        if (cat != null && cat.AllowsBoundParameters)
                        {
                            bindingSet.Insert(cat);
                        }
                    }
                    catch { }
                }
            }
            else
            {
                foreach (var cat in defaultCategorys)
                {
                    // Null entries and categories that do not allow bound parameters are dropped
                    // silently rather than failing the creation.
                    if (cat != null && cat.AllowsBoundParameters)
                    {
                        bindingSet.Insert(cat);
                    }
                }
            }

            // The definitions dictionary is keyed by parameter name and here always holds exactly
            // the one new definition.
            Dictionary<string, SharedParameters.Definition> definitions = new Dictionary<string, SharedParameters.Definition>();
            definitions[parameterName] = new SharedParameters.Definition(parameterName, parameterType,  bindingSet, parameterGroup, true, false);
            // With the setting off, or on while the application has no shared parameters file, the
            // fixed tools4RevitSharedFile name is used. Only with the setting on and a non-blank
            // current file is the definition written to that file, and with a different set of
            // flags.
            if (!IfToUseCurrentSharedFile())
            {
                SharedParameters.CreateSharedParametersNew(doc, tools4RevitSharedFile, sharedParameterGroup, definitions, false, true);
            }
            else
            {
                // SharedParametersFilename is the shared parameters file currently set in the
                // Revit application, and it can be empty.
                string currentSharedFile = doc.Application.SharedParametersFilename;
                if (string.IsNullOrWhiteSpace(currentSharedFile))
                {
                    SharedParameters.CreateSharedParametersNew(doc, tools4RevitSharedFile, sharedParameterGroup, definitions, false, true);
                }
                else
                {
                    SharedParameters.CreateSharedParametersNew(doc, currentSharedFile, sharedParameterGroup, definitions, false, false, true);
                }
            }
        }


        /// <summary>
        /// Builds the grid source for the general pickers: one row per collected parameter, with
        /// only the first column filled, plus an optional create-new row. Only the entry's Name is
        /// stored, so callers that need more, such as the built-in enum, look the name up again in
        /// the dictionary they passed in.
        /// </summary>
        public static DataTable PrepareDataTable(Dictionary<string, ParameterInfo> allParameters,bool addCreateShared = true)
        {
            var table = new DataTable();
            table.Columns.Add("Parameter Name", typeof(string));
            table.Columns.Add("NewParameterName", typeof(string));
            table.Columns.Add("ByConfiguration", typeof(string));

            foreach (var pair in allParameters)
            {
                // Rows.Add with one value fills the first column and leaves NewParameterName and
                // ByConfiguration as DBNull.
                table.Rows.Add(pair.Value.Name);
            }
            if (addCreateShared)
            {
                table.Rows.Add(Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem"));
            }

            // The sort is set on DefaultView, not on the stored rows, so only views bound to
            // DefaultView see this order, and the create-new row is placed among the parameters by
            // its text. For example, Mark and Comments plus the caption show as Comments, then
            // Mark, with the caption wherever its text falls alphabetically.
            table.DefaultView.Sort = "Parameter Name";
            return table;
        }
        /// <summary>
        /// Untyped collector: every writable parameter of the category's elements whose definition
        /// is visible, or is neither internal nor external, keyed by definition name. The first
        /// element that carries a name decides its ParameterInfo, and a parameter whose access
        /// throws is skipped.
        /// </summary>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Document doc, Category category)
        {
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();

            var elements = CollectorUtils.GetElementsOfCategory(doc, category);
            foreach (var e in elements)
            {
                if (e == null) continue;
                foreach (Parameter p in e.ParametersSet())
                {
                    try
                    {
                        // Definition.Name is the parameter's name, so two different parameters
                        // with the same name collapse into the first one found.
                        if (!allParameters.ContainsKey(p.Definition.Name) && !p.IsReadOnly)
                        {
                            // InternalDefinition and ExternalDefinition each expose Visible, and
                            // hidden parameters are dropped; any other definition type is added
                            // without a visibility check.
                            if (p.Definition is InternalDefinition)
                            {
                                if (((InternalDefinition)p.Definition).Visible)
                                {
                                    allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                }
                            }
                            else if (p.Definition is ExternalDefinition)
                            {
                                if (((ExternalDefinition)p.Definition).Visible)
                                {
                                    allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                }
                            }
                            else
                            {
                                allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            return allParameters;
        }
        /// <summary>
        /// Typed collector used by the pickers. Compared with the untyped overload, it also
        /// compares the definition's data type with parameterType, can keep only shared parameters,
        /// and can skip built-in parameters. It can also append entries reported by
        /// ParameterInfo.GetSharedParametersAsParameterInfo for the category.
        /// </summary>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Document doc, Category category,ForgeTypeId parameterType,bool onlyShared = false,bool notEnumerated = false, bool includeSharedParametersSearch = false)
        {
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
            var elements = CollectorUtils.GetElementsOfCategory(doc, category);
            // A null or empty element list skips the scan, so an empty category yields an empty
            // dictionary unless the shared search below adds entries.
            if(elements!=null && elements.Count > 0)
            {
                HashSet<string> addedIds = new HashSet<string>();
                foreach (var e in elements)
                {
                    if (e == null) continue;
                    // The key joins the element id, assembly instance id, group id and, when
                    // readable, the parameter count, with no separator. An element with id 1234,
                    // ids of -1 for assembly and group, and 57 parameters gives "1234-1-157".
                    try
                    {
                        //sometimes more than one element is returned (editied in revit when status bar in reavit told Elements: 0 )
                        var unikalitySelector = e.Id.IntOrLong().ToString() + e.AssemblyInstanceId.IntOrLong().ToString() + e.GetGroupID().IntOrLong().ToString();
                        try
                        {
                            unikalitySelector += e.ParametersSet().Size.ToString();
                        }
                        catch { }
                        // A key already seen skips the whole element. If building the key throws,
                        // the catch after this block lets the element be scanned rather than
                        // skipped.
                        if (addedIds.Contains(unikalitySelector))
                        {
                            continue;
                        }
                        addedIds.Add(unikalitySelector);
                    }
                    catch { }
                    foreach (Parameter p in e.ParametersSet())
                    {
                        try
                        {
                            // Built-in parameters have negative ids, so notEnumerated removes them
                            // and keeps shared and project parameters.
                            if (notEnumerated && p.Id.IntOrLong() < 0) continue;
                            // Only parameters that pass every filter enter the dictionary. A name
                            // rejected on one element can therefore still be added from a later
                            // element where it is writable, of the wanted type and visible.
                            if (!allParameters.ContainsKey(p.Definition.Name) && !p.IsReadOnly)// we want None  ReadOnly!
                            {
                                // GetDataType returns a ForgeTypeId compared with parameterType.
                                // With SpecTypeId.String.Text, for example, a text parameter
                                // passes while a length or integer parameter of the same element
                                // does not.
                                if (p.Definition.GetDataType() == parameterType && !p.IsReadOnly)
                                {
                                    if (p.Definition is InternalDefinition)
                                    {
                                        if (((InternalDefinition)p.Definition).Visible)
                                        {
                                            // onlyShared keeps only parameters whose IsShared is
                                            // true, and the same rule is repeated for each
                                            // definition kind below.
                                            if (!onlyShared)
                                            {
                                                allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                            }
                                            else
                                            {
                                                if (p.IsShared)
                                                {
                                                    allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                                }
                                            }
                                        }
                                    }
                                    else if (p.Definition is ExternalDefinition)
                                    {
                                        if (((ExternalDefinition)p.Definition).Visible)
                                        {
                                            if (!onlyShared)
                                            {
                                                allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                            }
                                            else
                                            {
                                                if (p.IsShared)
                                                {
                                                    allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!onlyShared)
                                        {
                                            allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                        }
                                        else
                                        {
                                            if (p.IsShared)
                                            {
                                                allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch(Exception) { }
                    }
                }
            }


            // The shared search runs after the element scan and adds only names not yet present,
            // so element parameters take precedence. Any failure in it is swallowed and leaves the
            // scanned results as they are.
            if (includeSharedParametersSearch)
            {
                try
                {
                    var infoFromShared = ParameterInfo.GetSharedParametersAsParameterInfo(doc, category.Id.IntOrLong(), parameterType, true);
                    if (infoFromShared != null)
                    {
                        foreach (var item in infoFromShared)
                        {
                            if (item != null && !allParameters.ContainsKey(item.Name))
                            {
                                allParameters.Add(item.Name, item);
                            }
                        }
                    }
                }
                catch { }
            }
            return allParameters;
        }

        /// <summary>
        /// Untyped collector over several categories. All elements are gathered into one list first
        /// and scanned in category order, so the earliest category decides a shared name. It
        /// applies the same read-only, visibility, shared-only and negative-id rules as the typed
        /// overload, but has no data type filter and no duplicate-element key.
        /// </summary>
        public static Dictionary<string,ParameterInfo> GetAllVisibleInstanceParameters(Document doc, List<Category> categorys,bool onlyShared = false, bool notEnumerated = false)
        {
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();

            var elements = new List<Element>();
            foreach(var category in categorys)
            {
                elements.AddRange(CollectorUtils.GetElementsOfCategory(doc, category));
            }


            foreach (var e in elements)
            {
                if (e == null) continue;
                foreach (Parameter p in e.ParametersSet())
                {
                    try
                    {
                        if (notEnumerated && p.Id.IntOrLong() < 0) continue;
                        if (!allParameters.ContainsKey(p.Definition.Name) && !p.IsReadOnly)
                        {
                            if (p.Definition is InternalDefinition)
                            {
                                if (((InternalDefinition)p.Definition).Visible)
                                {
                                    if (!onlyShared)
                                    {
                                        allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                    }
                                    else
                                    {
                                        if (p.IsShared)
                                        {
                                            allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                        }
                                    }
                                }
                            }
                            else if (p.Definition is ExternalDefinition)
                            {
                                if (((ExternalDefinition)p.Definition).Visible)
                                {
                                    if (!onlyShared)
                                    {
                                        allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                    }
                                    else
                                    {
                                        if (p.IsShared)
                                        {
                                            allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!onlyShared)
                                {
                                    allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                }
                                else
                                {
                                    if (p.IsShared)
                                    {
                                        allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            return allParameters;
        }



        /// <summary>
        /// Get instance parameters for given storage type, that can be calculated.
        /// </summary>
        public static List<KeyValuePair<string,Object>> GetAllVisibleInstanceParametersCalculateValue(Document doc, Category category,StorageType storageType,bool includeSearchForTypeParameters = false)
        {
            // The values are the Revit Parameter objects themselves, not ParameterInfo, taken from
            // the first element that carries each name. There is no read-only filter, so read-only
            // parameters are included.
            Dictionary<string, Object> allParameters = new Dictionary<string, Object >();

            var elements = CollectorUtils.GetElementsOfCategory(doc, category);
            foreach (var e in elements)
            {
                if (e == null) continue;
                foreach (Parameter p in e.ParametersSet())
                {
                    try
                    {
                        if (!allParameters.ContainsKey(p.Definition.Name)) 
                        {

                            // Integer and Double are interchangeable: asking for either returns
                            // parameters stored as Integer or Double, while any other storage type
                            // matches only itself. For example, storageType Double keeps a length
                            // and an integer count but not a text field.
                            if ((p.StorageType == storageType) || ((storageType == StorageType.Integer || storageType == StorageType.Double) && (
                                p.StorageType == StorageType.Integer || p.StorageType == StorageType.Double)))
                            {
                                if (p.Definition is InternalDefinition)
                                {
                                    if (((InternalDefinition)p.Definition).Visible)
                                    {
                                        allParameters.Add(p.Definition.Name, p);
                                    }

                                }
                                else if (p.Definition is ExternalDefinition)
                                {
                                    if (((ExternalDefinition)p.Definition).Visible)
                                    {
                                        allParameters.Add(p.Definition.Name, p);
                                    }
                                }
                                else
                                {
                                    allParameters.Add(p.Definition.Name, p);
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
                // Type parameters are read for each element right after its instance parameters,
                // and only for names not yet present. On the same element an instance parameter
                // wins over a type parameter of that name, but a type parameter found on an
                // earlier element wins over an instance parameter first met on a later one.
                if (includeSearchForTypeParameters)
                {
                    try
                    {
                        // A null result or a type element with no parameters skips the type scan,
                        // and any exception is swallowed by the outer catch.
                        Element et = e.GetObjectTypeAsElement();
                        if (et != null && et.ParametersSet().Size > 0)
                        {

                            foreach (Parameter p in et.ParametersSet())
                            {
                                try
                                {
                                    if (!allParameters.ContainsKey(p.Definition.Name))
                                    {
                                        if ((p.StorageType == storageType) || ((storageType == StorageType.Integer || storageType == StorageType.Double) && (
                                p.StorageType == StorageType.Integer || p.StorageType == StorageType.Double)))
                                        {
                                            if (p.Definition is InternalDefinition)
                                            {
                                                if (((InternalDefinition)p.Definition).Visible)
                                                {
                                                    allParameters.Add(p.Definition.Name, p);
                                                }
                                            }
                                            else if (p.Definition is ExternalDefinition)
                                            {
                                                if (((ExternalDefinition)p.Definition).Visible)
                                                {
                                                    allParameters.Add(p.Definition.Name, p);
                                                }
                                            }
                                            else
                                            {
                                                allParameters.Add(p.Definition.Name, p);
                                            }
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                    catch { }
                }
            }
            // ToList turns the dictionary into name and Parameter pairs in its enumeration order;
            // nothing is sorted here.
            return allParameters.ToList();
        }


        /// <summary>
        /// Get instance parameters for given storage type, that can be calculated.
        /// </summary>
        public static Dictionary<string,ParameterInfo> GetAllVisibleParametersInfoForCalculateValue(Document doc, Category category, StorageType storageType, bool includeSearchForTypeParameters = false)
        {
            // Collects the category's elements and delegates, so both overloads apply the same
            // rules.
            return GetAllVisibleParametersInfoForCalculateValue(CollectorUtils.GetElementsOfCategory(doc, category), storageType, includeSearchForTypeParameters);
        }
        /// <summary>
        /// Get instance parameters for given storage type, that can be calculated.
        /// </summary>
        public static Dictionary<string,ParameterInfo> GetAllVisibleParametersInfoForCalculateValue(List<Element> elementsOfInterest, StorageType storageType, bool includeSearchForTypeParameters)
        {
            // Same storage-type and visibility rules as
            // GetAllVisibleInstanceParametersCalculateValue, but each parameter is wrapped in
            // ParameterInfo, and parameters whose definition has an empty data type are skipped. A
            // null or empty list returns an empty dictionary.
            Dictionary <string,ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();

            if (!CollectionUtils.IsNullOrEmptyIList(elementsOfInterest))
            {
                foreach (var e in elementsOfInterest)
                {
                    if (e == null) continue;
                    foreach (Parameter p in e.ParametersSet())
                    {
                        try
                        {
                            // Empty() is true for a ForgeTypeId with no type id. Such parameters
                            // are skipped before their name is recorded, so a typed parameter of
                            // the same name on a later element can still be added.
                            if (p.Definition.GetDataType().Empty())
                            {
                                continue;
                            }
                            if (!allParameters.ContainsKey(p.Definition.Name))
                            {

                                if ((p.StorageType == storageType) || ((storageType == StorageType.Integer || storageType == StorageType.Double) && (
                                    p.StorageType == StorageType.Integer || p.StorageType == StorageType.Double)))
                                {
                                    if (p.Definition is InternalDefinition)
                                    {
                                        if (((InternalDefinition)p.Definition).Visible)
                                        {
                                            allParameters.Add(p.Definition.Name, new ParameterInfo( p));
                                        }

                                    }
                                    else if (p.Definition is ExternalDefinition)
                                    {
                                        if (((ExternalDefinition)p.Definition).Visible)
                                        {
                                            allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                        }
                                    }
                                    else
                                    {
                                        allParameters.Add(p.Definition.Name, new ParameterInfo(p));
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    if (includeSearchForTypeParameters)
                    {
                        try
                        {
                            Element et = e.GetObjectTypeAsElement();
                            if (et != null && et.ParametersSet().Size > 0)
                            {

                                foreach (Parameter p in et.ParametersSet())
                                {
                                    try
                                    {
                                        if (!allParameters.ContainsKey(p.Definition.Name))
                                        {
                                            if ((p.StorageType == storageType) || ((storageType == StorageType.Integer || storageType == StorageType.Double) && (
                                    p.StorageType == StorageType.Integer || p.StorageType == StorageType.Double)))
                                            {
                                                if (p.Definition is InternalDefinition)
                                                {
                                                    if (((InternalDefinition)p.Definition).Visible)
                                                    {
                                                        // Type parameters are wrapped with a second
                                                        // ParameterInfo argument of false, while instance
                                                        // parameters use the single-argument constructor, so
                                                        // the two kinds of entries are built differently.
                                                        allParameters.Add(p.Definition.Name, new ParameterInfo( p, false));
                                                    }
                                                }
                                                else if (p.Definition is ExternalDefinition)
                                                {
                                                    if (((ExternalDefinition)p.Definition).Visible)
                                                    {
                                                        allParameters.Add(p.Definition.Name, new ParameterInfo(p, false));
                                                    }
                                                }
                                                else
                                                {
                                                    allParameters.Add(p.Definition.Name, new ParameterInfo(p, false));
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            return allParameters;
        }


        /// <summary>
        /// One row per group, in input order, with the localized label in groupName and the
        /// ForgeTypeId itself in group.
        /// </summary>
        public static DataTable GetParameterGroupNames(List<ForgeTypeId> parameterGroups)
        {
            var table = new DataTable();
            table.Columns.Add("groupName", typeof(string));
            table.Columns.Add("group", typeof(ForgeTypeId));
            foreach( var group in parameterGroups)
            {
                table.Rows.Add(LabelUtils.GetLabelForGroup(group), group);
            }
            return table;
        }
        /// <summary>
        /// The fixed set of three groups offered when a new shared parameter is created: identity
        /// data, data and general, in that order, which is also the combobox order.
        /// </summary>
        public static List<ForgeTypeId> GetArchitecturalParametersGroup()
        {
            return new List<ForgeTypeId>() { GroupTypeId.IdentityData, GroupTypeId.Data, GroupTypeId.General };
        }

        /// <summary>
        /// Returns visible parameters of the element whose group, as read by
        /// ParameterUtilsAc.GetParameterGroupForgeId, equals parameterGroup, in the element's
        /// parameter order. Unlike the other collectors, it does not remove duplicate names and has
        /// no read-only filter, and a parameter whose definition is neither internal nor external
        /// is left out.
        /// </summary>
        public static List<ParameterInfo> GetAllTypeParameters(Document doc, Element element, ForgeTypeId parameterGroup)
        {
            List<ParameterInfo> allParameters = new List<ParameterInfo>();

            ParameterSet parameters = null;
            // If ParametersSet throws, parameters stays null; the foreach then fails inside the
            // outer try, whose catch returns an empty list.
            try
            {
                parameters = element.ParametersSet();
            }
            catch { }

            try
            {
                foreach (Parameter p in parameters)
                {
                    try
                    {
                        ForgeTypeId group = null;
                        if (p == null || p.Definition == null) continue;


                        group = ParameterUtilsAc.GetParameterGroupForgeId(p.Definition);
                        // ForgeTypeId equality compares the type ids, so a group id obtained
                        // separately still matches parameterGroup.
                        if (group == parameterGroup)
                        {
                            if (p.Definition is InternalDefinition)
                            {
                                if (((InternalDefinition)p.Definition).Visible)
                                {
                                    allParameters.Add(new ParameterInfo( p));
                                }
                            }
                            else if (p.Definition is ExternalDefinition)
                            {
                                if (((ExternalDefinition)p.Definition).Visible)
                                {
                                    allParameters.Add(new ParameterInfo(p));
                                }
                            }
                        }

                    }
                    catch (Exception) { }
                }
            }
            catch { }
            return allParameters;
        }

        /// <summary>
        /// Sort-mark variant of the picker. byConfigParam is cleared on entry and set from the
        /// chosen row's ByConfiguration flag; internalName gets the built-in enum name or the
        /// display name; the return value is the display name, the name of a new shared parameter,
        /// or an empty string. When fromConfigExist is true, an extra row with the by-configuration
        /// caption is offered, and choosing it sets byConfigParam to true and returns that caption
        /// as the name.
        /// </summary>
        public static string GetParameterForSortMark(Document doc, Category category,bool fromConfigExist, ForgeTypeId parameterType, ref bool byConfigParam, ref string internalName, string sharedParameterGroup = "SortMark", 
            string formCaption = null, int formWidth = 0,int formHeight = 0, string msg = "")
        {
            byConfigParam = false;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = ConfigAppDomain.GetComponentName();
            var allParameters = GetAllVisibleInstanceParameters(doc,category, parameterType);
            // PrepareDataTableForSortMark types ByConfiguration as bool and puts the create-new
            // row first instead of sorting the view.
            DataTable dtParameters = PrepareDataTableForSortMark(allParameters);
            if (fromConfigExist)
            {
                
                // InsertAt index 0 places this row before the create-new row that is already at
                // index 0. The list then starts with the by-configuration row, followed by
                // create-new, then the parameters in key order.
                DataRow dr = dtParameters.NewRow();
                dr["Parameter Name"] = Ac.Mui.Localization.GetString("globalCaptionParameterByConfiguration");
                dr["ByConfiguration"] = true;
                dtParameters.Rows.InsertAt(dr, 0);
            }
            string caption = Ac.Mui.Localization.GetString("SelectParameterForm");
            string  columnByPconfigHeader = Ac.Mui.Localization.GetString("globalCaptionParameter");
            // The name column header always shows the text type label, whatever parameterType is.
            Common.Forms.FormShowData dialog = new Common.Forms.FormShowData(dtParameters.DefaultView, caption, System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect, new[] { true, false,false }, new[] { 300 }, new[] { Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "] " , columnByPconfigHeader },0);
            dialog.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            dialog.dataGrid.MultiSelect = false;
            if (!string.IsNullOrWhiteSpace(msg))
            {
                dialog._msg.Text = msg;
                dialog.SetStatisticsEvent += Form_SetStatisticsEvent;
                dialog.ShowSelectionExplanation = false;
            }
            else
            {
                dialog._msg.Visible = false;
            }
            if (!string.IsNullOrEmpty(formCaption))
            {
                dialog.Text = formCaption;
            }
            // Unlike GetTextParameter, a zero width does not turn on AutoSize; width and height
            // are each applied only when positive.
            if (formWidth > 0)
            {
                dialog.Width = formWidth;
            }
            if (formHeight > 0)
            {
                dialog.Height = formHeight;
            }
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (System.Windows.Forms.DataGridViewRow row in dialog.dataGrid.SelectedRows)
                {
                    try
                    {
                        string parameter = row.Cells["Parameter Name"].Value.ToString();
                        // Only the by-configuration row carries a value here. Other rows hold
                        // DBNull, whose text is empty, so byConfigParam stays false for them.
                        if (row.Cells["ByConfiguration"].Value != null && !string.IsNullOrWhiteSpace(row.Cells["ByConfiguration"].Value.ToString()))
                        {
                            byConfigParam = Convert.ToBoolean(row.Cells["ByConfiguration"].Value);
                        }
                        if (parameter == Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            // parameterType is passed on, so the new shared parameter gets the
                            // type the list was filtered by.
                            parameter = CreateSharedParameterUi(doc, category,parameterType, sharedParameterGroup);
                        }
                        if (allParameters.ContainsKey(parameter) && allParameters[parameter].BuiltinParam != BuiltInParameter.INVALID)
                        {
                            internalName = allParameters[parameter].BuiltinParam.ToString();
                        }
                        else
                        {
                            internalName = parameter;
                        }
                        return parameter;
                    }
                    catch { }
                }
            }
            else
            {
                return "";
            }

            return "";
        }
        /// <summary>
        /// Variant of PrepareDataTable for GetParameterForSortMark. ByConfiguration is a bool
        /// column that can hold a flag, parameter rows are added in key order, and the create-new
        /// row is inserted at the top rather than sorted in. No DefaultView sort is set, so the
        /// grid shows the rows in table order.
        /// </summary>
        public static DataTable PrepareDataTableForSortMark(Dictionary<string, ParameterInfo> allParameters, bool addCreateShared = true)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Parameter Name", typeof(string));
            table.Columns.Add("NewParameterName", typeof(string));
            table.Columns.Add("ByConfiguration", typeof(bool));

            // Ordering by key uses the default string comparison, and the ordered pairs are copied
            // into a new dictionary whose enumeration supplies the rows below.
            allParameters = allParameters?.OrderBy(x => x.Key).ToDictionary(y => y.Key, y => y.Value);
            foreach (var pair in allParameters)
            {
                table.Rows.Add(pair.Value.Name);
            }
            if (addCreateShared)
            {
                 // NewRow leaves the other columns unset, so the create-new row's ByConfiguration
                 // is DBNull and reads as not by configuration.
                 DataRow dr = table.NewRow();
                dr["Parameter Name"] = Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameterItem");
                table.Rows.InsertAt(dr,0);
            }

            return table;
        }
    }
}
