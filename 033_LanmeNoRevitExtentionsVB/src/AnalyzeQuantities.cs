/*
 * Counts the chosen model elements per family type inside each leaf of a grouping tree, and turns
 * those counts into a legend drawn in the active view. InformationDetailing collects categories
 * from the selection. InformationDetailing1 loads the elements, then runs CountElements before
 * FillGlobalDataSet, and loops on the dialog's exit code. For the legend, ProcessArrayTableCommand
 * copies the user's selected text and legend component elements: horizontally once per family type
 * column and once per grouping field, and vertically once per data row. It then writes values,
 * subtotals and a total into the copies. All steps share state through _dsData and the grouping
 * tree, so counting must come before filling the data set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Ac.Mui;

using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.ElementsFilter;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;
using LanmeNo.Revit.Extentions.VB.InsertElements;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Parameter = Autodesk.Revit.DB.Parameter;
using ElementFilter = LanmeNo.Revit.Extentions.ElementsFilter.ElementFilter;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// Counts and the grouping tree are kept in instance fields between dialog rounds. The two
    /// legend family names are static, so every instance and the static helpers share them.
    /// </summary>
    public class AnalyzeQuantities : InsertElements.InsertElements
    {
        /// <summary>
        /// Name prefix that marks a generic annotation as a legend text cell. GetLegendElements
        /// compares the start of a type name with it, and CheckLegendElements looks for families
        /// whose names start with it.
        /// </summary>
        public static string LegendFamilyNameShort;
        /// <summary>
        /// Name prefix of the legend's detail component family. GetLegendElements matches it
        /// through StringUtils.CompareByLeft, and CheckLegendElements uses it as the file name when
        /// it loads a missing family.
        /// </summary>
        public static string LegendDetailItemName;
        internal static string BidLegendBlock = "BID_LegendBlock";
        /// <summary>
        /// When true, the next pass of the dialog loop in InformationDetailing1 recounts, rebuilds
        /// _dsData and creates a new form. The loop sets it back to false straight away.
        /// </summary>
        private bool recreateForm;
        /// <summary>
        /// Maps a KeyValuePair of (leaf FullPath, family type name) to the number of elements of
        /// that type in that leaf. KeyValuePair is a struct and compares by its two strings, so a
        /// pair built again later finds the same entry. A pair that was never added reads back as
        /// null.
        /// </summary>
        private Hashtable familyTypeCountInGroups;
        /// <summary>
        /// Distinct family type names seen while counting, in first-seen order. FillGlobalDataSet
        /// sorts this list and makes one count column per name.
        /// </summary>
        private List<string> familyTypeNames;
        /// <summary>
        /// Elements loaded for the chosen categories. LoadElementsFromModel fills it, and both the
        /// tree building and CountElements read it.
        /// </summary>
        private HashSet<ElementInfoCS> elementSetCS;

        public AnalyzeQuantities(UIApplication uiApp, string TransactionGroupName) : base(uiApp, TransactionGroupName, "")
        {
            // Starting as true makes the first pass of the loop in InformationDetailing1 build the
            // counts and the form.
            this.recreateForm = true;
            // Stays null until LoadElementsFromModel runs.
            this.elementSetCS = null;
            // The legend family names depend on the active document's unit system, so they are set
            // before any legend lookup can use them.
            SetDefaultNames(uiApp.ActiveUIDocument.Document);
        }

        #region INFORMATION DETAILING

        /// <summary>
        /// Loops until there is a selection to read. With elements selected, it builds the category
        /// list and leaves the loop. With nothing selected, it asks for categories, selects every
        /// element of them and goes round again so the new selection is read. Cancelled is returned
        /// only when the category prompt is dismissed.
        /// </summary>
        public Autodesk.Revit.UI.Result InformationDetailing()
        {
            // Stays null when the loop ends without a selection; InformationDetailing1 takes null
            // as its default for this argument.
            System.Data.DataTable dtSelectedElementIds = null;
            while (true)
            {
                var elements = SelectionUtils.GetSelectionElements(this._uiApp.ActiveUIDocument);
                if (elements.Count > 0)
                {
                    // Scratch table with one row per selected element. It is used only to derive
                    // distinct ids and distinct categories through DataView.ToTable.
                    var selectedElements = new System.Data.DataTable();
                    selectedElements.Columns.Add("Id");
                    selectedElements.Columns.Add("CategoryId");
                    selectedElements.Columns.Add("CategoryName");
                    foreach (Element element in elements)
                    {
                        // An element whose id or category cannot be read throws inside this block
                        // and is left out of both tables, so it is not counted.
                        try
                        {
                            var dataRow = selectedElements.NewRow();
                            dataRow["Id"] = element.Id.IntOrLong();
                            dataRow["CategoryId"] = element.Category.Id.IntOrLong();
                            dataRow["CategoryName"] = element.Category.Name;
                            selectedElements.Rows.Add(dataRow);
                        }
                        catch (Exception exception)
                        {
                            ProjectData.SetProjectError(exception);
                            ProjectData.ClearProjectError();
                        }
                    }
                    selectedElements.DefaultView.Sort = "Id";
                    // Sorting first and then passing distinct as true gives one row per id. The
                    // column was added without a type, so it holds strings and sorts as text. For
                    // example, ids 12, 5 and 12 become the rows 12 and 5, because "12" sorts
                    // before "5".
                    dtSelectedElementIds = selectedElements.DefaultView.ToTable(true, new string[] { "Id" });
                    dtSelectedElementIds.TableName = "SelectedElementIds";
                    selectedElements.DefaultView.Sort = "CategoryName";
                    // Distinct pairs of category name and id, sorted by name, so each category is
                    // added once even when many elements share it.
                    var categories = selectedElements.DefaultView.ToTable(true, new string[] { "CategoryName", "CategoryId" });
                    // Categories come from the selection, not from the saved settings. Only the
                    // grouping fields are taken from the saved settings below.
                    categoriesAndGroups = new zaltezaChoosedCategories();
                    foreach (DataRow category in categories.Rows)
                    {
                        categoriesAndGroups.AddCategory(Conversions.ToInteger(category["CategoryId"]), Conversions.ToString(category["CategoryName"]));
                    }
                    // The saved settings are read only to reuse their grouping fields. When
                    // nothing is saved, or the saved settings have no grouping fields, the default
                    // grouping Level, Department, RoomName is applied instead.
                    zaltezaChoosedCategories ochoosedcategories = zaltezaChoosedCategories.init();
                    if (ochoosedcategories == null)
                    {
                        SetDefault4AnalyzeQuantities();
                        break;
                    }
                    else
                    {
                        if (ochoosedcategories.GroupingFields == null)
                        {
                            SetDefault4AnalyzeQuantities();
                            break;
                        }
                        else
                        {
                            // The saved order of grouping fields is kept. The first field later
                            // becomes the level on which the legend writes its subtotals.
                            foreach (var group in ochoosedcategories.GroupingFields)
                            {
                                categoriesAndGroups.AddGroupingField(group.FieldName);
                            }
                            break;
                        }
                    }
                }
                else
                {
                    var modCatList = new List<Category>();
                    // MultiSelect lets several categories be chosen at once. The elements of each
                    // chosen category are then selected, and the outer loop reads them as an
                    // ordinary selection.
                    var selectWindow = new BID.ModifyElementsCategories(new DocumentContainer(_uiApp, false, true)) { MultiSelect = true };

                    var dialogResult = selectWindow.PromptSelectCategory();

                    modCatList = selectWindow.SelectedCategories;
                    // Dismissing the prompt ends the whole command. Confirming it with no
                    // categories leaves the loop without a selection, so dtSelectedElementIds
                    // stays null.
                    if (!dialogResult)
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }

                    if (modCatList == null)
                    {
                        break;
                    }

                    if (modCatList.Count <= 0)
                    {
                        break;
                    }

                    // Clearing the selection first means the next pass sees only the elements of
                    // the chosen categories, not whatever was selected before.
                    SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                    foreach (var element in modCatList)
                    {
                        SelectionUtils.SelectElementsByCategory(_uiApp.ActiveUIDocument, element, false);
                    }
                }
            }
            // Translate runs once, whichever branch left the loop, before the counts are built.
            categoriesAndGroups.Translate();

            return InformationDetailing1(dtSelectedElementIds, categoriesAndGroups);


        }

        /// <summary>
        /// Runs the counting dialog. It prepares default filters, loads settings and elements, then
        /// shows FormAnalyseQuantity again and again until ProcessExitCode reports that the dialog
        /// is done. The counts and the form are rebuilt whenever recreateForm is set. When the loop
        /// ends normally, the view's section box is reset and Succeeded is returned.
        /// </summary>
        public Autodesk.Revit.UI.Result InformationDetailing1(System.Data.DataTable dtSelectedElementIds = null, zaltezaChoosedCategories oChoosedCategories = null, bool bFunctionality = false, string Filter = "")
        {
            recreateForm = true;

            // When no filtering field is set, filtering is by Category with one filter per chosen
            // category, so every chosen category passes the filter by default.
            if (oChoosedCategories != null && oChoosedCategories.FilteringFields.Count == 0)
            {
                oChoosedCategories.FilteringFields.Add(new zaltezaChoosedCategoryGroupingField("Category"));

                foreach (var cat in oChoosedCategories.Categories)
                {
                    oChoosedCategories.dataFilters.Add(new ElementFilterInfo() { Category = cat.Name });
                }
            }

            zaltezaFormData formData = null;
            categoriesAndGroups = oChoosedCategories;


            // The legend block state is read once and the same instance goes to the form and to
            // every ArrayTable round, so what one round records in it is seen by the next.
            var oLegendBlock = zaltezaBidLegendBlock.init(this._uiApp);
            // Init fills categoriesAndGroups only while it is still null, so categories passed in
            // by InformationDetailing are kept.
            Init();
            // If grouping is not yet configured, configure it
            if (categoriesAndGroups == null)
            {
                // ConfigureGrouping is asked for when no grouping fields exist yet. A false result
                // ends the command as Cancelled.
                if (!ConfigureGrouping(0, 0))
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }
            }
            else
            {
                if (categoriesAndGroups.GroupingFields == null || categoriesAndGroups.GroupingFields.Count == 0)
                {
                    if (!ConfigureGrouping(0, 0))
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }
                }
                else
                {
                    // Elements are loaded only when both categories and filtering fields exist.
                    // Otherwise elementSetCS keeps whatever value it already had.
                    if (categoriesAndGroups.Categories != null && categoriesAndGroups.Categories.Count != 0 &&
                        categoriesAndGroups.FilteringFields != null && categoriesAndGroups.FilteringFields.Count != 0)
                    {
                        this.LoadElementsFromModel();
                    }
                }
            }

            _ = elementSetCS.Count;
            FormAnalyseQuantity form = null;
            while (true)
            {
                if (this.recreateForm)
                {
                    this.recreateForm = false;
                    // CountElements must run before FillGlobalDataSet, because FillGlobalDataSet
                    // reads familyTypeNames and familyTypeCountInGroups, which CountElements
                    // rebuilds.
                    this.CountElements();
                    this.FillGlobalDataSet();
                    oChoosedCategories = categoriesAndGroups;
                    // With bFunctionality set, no new form is created here.
                    if (!bFunctionality)
                    {
                        form = new FormAnalyseQuantity(this, oChoosedCategories, this._transactionGroupName, dtSelectedElementIds, Filter, formData, oLegendBlock);
                    }
                }
                form.ShowDialog();
                try
                {
                    // A false result ends the loop. True shows the same form again, which is how
                    // AdjustView and ArrayTable send the user back to the dialog.
                    if (!ProcessExitCode(ref form, ref categoriesAndGroups, oLegendBlock))
                    {
                        break;
                    }
                }
                catch (InvalidProgramException)
                {
                    // InvalidProgramException and InvalidOperationException that reach this point
                    // end the command as Cancelled, which skips the section box reset below.
                    return Autodesk.Revit.UI.Result.Cancelled;
                }
                catch (InvalidOperationException)
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }
                // The exit code is cleared so that a finished command is not acted on again after
                // the next ShowDialog.
                form.ExitCode = string.Empty;
            }

            // Reset only after the dialog loop has ended through a false result from
            // ProcessExitCode.
            DynamicSectionBox.ResetSectionBox(this._uiApp.ActiveUIDocument);
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        #endregion

        private void SetDefaultNames(Document doc)
        {
            // Only metric and imperial are handled. Any other unit system leaves both static names
            // as they were.
            switch (doc.DisplayUnitSystem)
            {
                case DisplayUnit.METRIC:
                    LegendFamilyNameShort = "M_SM_Legend Parameter Text";
                    LegendDetailItemName = "M_SM_Legend Component Dimension";
                    break;
                case DisplayUnit.IMPERIAL:
                    LegendFamilyNameShort = "I_SM_Legend Parameter Text";
                    LegendDetailItemName = "I_SM_Legend Component Dimension";
                    break;
            }
        }

        /// <summary>
        /// Writes value into the text element stored under textObjectNum. Keys start at 1 because
        /// GetLegendElements numbers entries Count + 1. An element with exactly one parameter in
        /// ParameterUtilsAc.ParametersSet gets that parameter; any other element gets the one named
        /// Text. Only string-typed parameters are written, so a missing or non-text parameter
        /// leaves the element unchanged. textObjectNum is not advanced.
        /// </summary>
        public static void SetLegendAnnotationParameters(ref Dictionary<int, Element> TextList, ref int textObjectNum, string value)
        {
            Parameter oParameter = null;
            if (ParameterUtilsAc.ParametersSet(TextList[textObjectNum]).Size != 1)
            {
                oParameter = ParameterUtilsAc.GetParameter(TextList[textObjectNum], "Text");
            }
            else
            {
                var parametersSet = ParameterUtilsAc.ParametersSet(TextList[textObjectNum]);
                // The loop keeps the last parameter, which is the only one, because the set has
                // size 1 in this branch.
                foreach (Parameter parameter in parametersSet)
                {
                    oParameter = parameter;
                }
            }

            if (oParameter != null)
            {
                if (oParameter.StorageType == StorageType.String)
                {
                    oParameter.Set(value);
                }
            }
        }

        /// <summary>
        /// Sorts the given elements into three dictionaries numbered from 1 in input order.
        /// ComponentList gets legend components whose LEGEND_COMPONENT value points to an existing
        /// element. TextList gets generic annotation symbols whose type name starts with
        /// LegendFamilyNameShort. DetailItems gets detail component instances whose type name
        /// matches LegendDetailItemName by CompareByLeft. Elements matching none are ignored. The
        /// dictionaries are appended to, not cleared, and the result is always true.
        /// </summary>
        public static bool GetLegendElements(UIApplication uiApp, List<Element> oElementSet, ref Dictionary<int, Element> ComponentList, ref Dictionary<int, Element> TextList, ref Dictionary<int, Element> DetailItems)
        {
            // The two category ids are read from the document once, so the tests below compare ids
            // instead of category names.
            int annotationSymbolCatagoryId = (int)uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_GenericAnnotation].Id.IntOrLong();
            int detailItemCatagoryId = (int)uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_DetailComponents].Id.IntOrLong();
            // Loop through each element of the original set
            foreach (Element oElement in oElementSet)
            {
                bool componentElement = false;
                // If it is a Component curve line
                Parameter oParameter = oElement.get_Parameter(BuiltInParameter.LEGEND_COMPONENT);
                if (oParameter != null)
                {
                    if (CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, oParameter.AsElementId()) != null)
                    {
                        // Keys are Count + 1, so a dictionary passed in empty ends up keyed 1, 2,
                        // 3 in the order the elements were met.
                        ComponentList.Add(ComponentList.Count + 1, oElement);

                        componentElement = true;
                    }
                }

                // If it is an Annotation Symbol
                if (!componentElement && oElement.Category != null && oElement.Category.Id.IntOrLong() == annotationSymbolCatagoryId && oElement is AnnotationSymbol)
                {
                    oParameter = oElement.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
                    if (oParameter != null)
                    {
                        var elementType = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, oParameter.AsElementId());
                        Parameter oParameter2 = elementType.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                        if (oParameter2 != null)
                        {
                            // Padding to one more than the prefix length keeps Substring from
                            // throwing on short names, which turns this into a starts-with test.
                            // For example, with a prefix "Leg", the name "Le" pads to "Le  " and
                            // its first three characters "Le " do not match, while "Legend" gives
                            // "Leg" and matches.
                            if (oParameter2.AsString().PadRight(LegendFamilyNameShort.Length + 1).Substring(0, LegendFamilyNameShort.Length) == LegendFamilyNameShort)
                            {
                                TextList.Add(TextList.Count + 1, oElement);
                            }
                        }
                    }
                }

                // This test does not check componentElement, so one element can be added both as a
                // component and as a detail item.
                if (oElement.Category != null && oElement.Category.Id.IntOrLong() == detailItemCatagoryId && oElement is FamilyInstance)
                {
                    oParameter = oElement.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
                    if (oParameter != null)
                    {
                        Parameter oParameter2 = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, oParameter.AsElementId()).get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                        if (oParameter2 != null)
                        {
                            if (oParameter2.StorageType == StorageType.String)
                            {
                                if (StringUtils.CompareByLeft(oParameter2.AsString(), LegendDetailItemName))
                                {
                                    DetailItems.Add(DetailItems.Count + 1, oElement);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Задает стандартную группировку
        /// </summary>
        private void SetDefault4AnalyzeQuantities()
        {
            // Group by "Level"
            categoriesAndGroups.AddGroupingField("Level");

            // Group by "Department"
            categoriesAndGroups.AddGroupingField("Department");

            // Group by "Room Name"
            categoriesAndGroups.AddGroupingField("RoomName");
        }

        /// <summary>
        /// Подсчитывает количество элементов
        /// </summary>
        internal void CountElements()
        {
            if (groupingTreeRoot.TreeView == null)
            {
                // Если корневой узел не присоединен в дерево, надо соединить временно, чтобы найти листовых потомков
                TreeView tempTree = new TreeView();
                tempTree.Nodes.Add(groupingTreeRoot);
            }
            familyTypeCountInGroups = new Hashtable();
            // Leaves are taken with their FullPath, which joins the node texts with the tree's
            // path separator. That path is the group key here, and FillGlobalDataSet splits it
            // apart again.
            var groups = TreeNodeExtensions.GetLeafNodes(ref groupingTreeRoot).Select(g => new KeyValuePair<string, ElementFilterInfo>(g.FullPath, (ElementFilterInfo)g.Tag));
            familyTypeNames = new List<string>();
            foreach (var element in elementSetCS)
            {
                foreach (var group in groups)
                {
                    if (element.FamilyTypeName != null)
                    {
                        // Each element is counted only in the first leaf whose filter it matches;
                        // the group loop then stops. An element that would match two leaves is
                        // therefore counted once, and elements without a family type name are
                        // never counted.
                        if (ElementFilter.MatchElement(element, group.Value))
                        {
                            KeyValuePair<string, string> key = new KeyValuePair<string, string>(group.Key, element.FamilyTypeName);
                            // For example, three elements of type A in leaf "All elements\Level
                            // 1\Office" give one entry keyed (that path, A) with value 3. The
                            // first match adds the entry with 1, and each later match increments
                            // it.
                            if (familyTypeCountInGroups.Contains(key))
                            {
                                // Если значение по данному элементу уже есть, increment его
                                familyTypeCountInGroups[key] = Conversions.ToInteger(familyTypeCountInGroups[key]) + 1;
                            }
                            else
                            {
                                // A type name is added to familyTypeNames only when its first key
                                // is created, so each name appears once even when it occurs in
                                // many leaves.
                                if (!familyTypeNames.Contains(key.Value))
                                {
                                    familyTypeNames.Add(key.Value);
                                }
                                familyTypeCountInGroups.Add(key, 1);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Загружает сохраненные настройки категорий, а если их нет - задает категории по умолчанию
        /// </summary>
        private void Init()
        {
            // Saved settings are read only when no categories were passed in. With nothing saved,
            // it starts from DefaultValue and adds every category of the analysis category set
            // together with a matching Category filter, so all of them pass filtering.
            if (categoriesAndGroups == null)
            {
                categoriesAndGroups = zaltezaChoosedCategories.init();
                if (categoriesAndGroups == null)
                {
                    categoriesAndGroups = zaltezaChoosedCategories.DefaultValue;
                    var Model_Categories = this._uiApp.ActiveUIDocument.Document.Settings.Categories;
                    var familyCatDic = MyCategories.GetModelCategories(ref Model_Categories, MyCategories.CategorySetType.Categories4AnalyseData);
                    foreach (var category in familyCatDic)
                    {
                        categoriesAndGroups.AddCategory(category.Key, category.Value);
                        categoriesAndGroups.dataFilters.Add(new ElementFilterInfo() { Category = category.Value });
                    }
                }
            }
        }

        /// <summary>
        /// Загружает элементы согласно настройкам категорий
        /// Строит дерево элементов согласно настройкам группировки
        /// </summary>
        public void LoadElementsFromModel()
        {
            // Получить элементы, соответствующие выбранным категориям
            elementSetCS = MyBid.GetElements(_uiApp, this.categoriesAndGroups);

            // Построить дерево групп по выбранным полям группировки
            groupingTreeRoot = new TreeNode("All elements");
            // The root text is the first segment of every leaf FullPath, which is why
            // FillGlobalDataSet reads grouping values from index 1 onward.
            TreeNode parentNode = groupingTreeRoot;
            var considerParentFilterType = this.categoriesAndGroups.GroupingFields;
            // Filters are built from the grouping field names in their configured order.
            // FillGlobalDataSet relies on path segment k matching grouping field k - 1.
            var groupsList = ElementFilter.FormFilterList(considerParentFilterType.Select(group => group.FieldName));
            // The leaf nodes' Tag values are the ElementFilterInfo filters that CountElements
            // later matches each element against.
            ElementFilter.FormFilterTree(parentNode, groupsList, elementSetCS);
        }

        /// <summary>
        /// Исполнение
        /// </summary>
        /// <param name="form"></param>
        /// <param name="categories"></param>
        /// <returns></returns>
        private bool ProcessExitCode(ref FormAnalyseQuantity form, ref zaltezaChoosedCategories categories, zaltezaBidLegendBlock legendBlock)
        {
            // Returns true when the counting dialog is to be shown again, and false when the
            // command is over.
            bool result = true;
            if (Operators.CompareString(form.ExitCode, "AdjustView", false) == 0)
            {
                // AdjustView lets the user pick one element in the model, then the dialog reopens.
                SelectionUtils.PickOne(_uiApp.ActiveUIDocument);
                return result;
            }

            if (Operators.CompareString(form.ExitCode, "InsertComponents", false) == 0)
            {
                _ = form.InsertComponents;
                return false;
            }

            if (Operators.CompareString(form.ExitCode, "ArrayTable", false) == 0)
            {
                // ArrayTable builds or updates the legend, and then the counting dialog reopens.
                ProcessArrayTableCommand(ref legendBlock, ref categories, ref form);
                return result;
            }

            // Any other exit code, including an empty one, ends the dialog loop.
            return false;
        }

        /// <summary>
        /// Генерирует в глобальной переменной _dsData данные для привязки к визуальным элементам управления
        /// </summary>
        internal void FillGlobalDataSet()
        {
            // The data set is rebuilt from scratch each time, which drops any tables and relations
            // that earlier legend rounds added.
            _dsData = new System.Data.DataSet();
            _dsData.Tables.Add(ElementInfoCS.ElementInfoList2DataTable(elementSetCS));

            // Elements counts by groups and family types (grouping name-value table)
            DataTable elementCounts = new DataTable("ElementCounts");
            // Grouping columns come first and count columns after them. Everywhere later, the
            // index of the first count column equals GroupingFields.Count.
            foreach (var group in categoriesAndGroups.GroupingFields)
            {
                elementCounts.Columns.Add(group.FieldName);
            }

            // Names of columns - family type names
            DataTable columns = new DataTable("Columns");
            columns.Columns.Add("Name");
            // Sorting
            familyTypeNames.Sort();
            // Sorting makes the count columns and the Columns table follow alphabetical type
            // names. The family header copies are filled in this same order.
            foreach (string typeName in familyTypeNames)
            {
                // Count columns are typed int so that later per-level sums and Sum(Child...)
                // expressions work on numbers.
                elementCounts.Columns.Add(typeName, typeof(int));
                var newRow = columns.NewRow();
                newRow["Name"] = typeName;
                columns.Rows.Add(newRow);
            }
            _dsData.Tables.Add(columns);

            // One row per leaf, ordered by FullPath, so rows sharing the same first grouping value
            // sit next to each other.
            var rowData = from node in TreeNodeExtensions.GetLeafNodes(ref groupingTreeRoot).OrderBy(leaf => leaf.FullPath)
                          select node.FullPath;

            foreach (var row in rowData)
            {
                var dataRow = elementCounts.NewRow();
                // With grouping Level, Department, RoomName, the path "All elements\Level
                // 1\<Empty>\Office" splits into four parts. Part 0 is the root, so Level gets
                // "Level 1", Department gets DBNull from the <Empty> marker, and RoomName gets
                // "Office".
                var groupsValues = row.Split("\\");
                // k runs from 1, so the root text at index 0 is skipped.
                int loopTo = categoriesAndGroups.GroupingFields.Count;
                for (int k = 1; k <= loopTo; k++)
                    dataRow[k - 1] = Interaction.IIf(Operators.CompareString(groupsValues[k], "<Empty>", false) == 0, DBNull.Value, groupsValues[k]);
                foreach (string typeName in familyTypeNames)
                {
                    // A leaf without elements of a type has no key. The Hashtable returns null,
                    // ToInteger turns that into 0, and the cell is stored as DBNull, so the grid
                    // shows an empty cell rather than a zero.
                    int intValue = Conversions.ToInteger(familyTypeCountInGroups[new KeyValuePair<string, string>(row, typeName)]);
                    dataRow[typeName] = Interaction.IIf(intValue == 0, DBNull.Value, intValue);
                }
                elementCounts.Rows.Add(dataRow);
            }
            _dsData.Tables.Add(elementCounts);
        }
        /// <summary>
        /// Обработка команды ArrayTable
        /// </summary>
        /// <param name="oLegendBlock"></param>
        /// <param name="oChoosedCategories"></param>
        /// <param name="frmAnalyseQuantity"></param>
        private void ProcessArrayTableCommand(ref zaltezaBidLegendBlock oLegendBlock, ref zaltezaChoosedCategories oChoosedCategories, ref FormAnalyseQuantity frmAnalyseQuantity)
        {
            // Works on copies of the settings and of the Columns and ElementCounts tables, so
            // removing disallowed categories does not touch the data bound to the counting form.
            // When all three legend blocks already have copies, the legend is rebuilt at once.
            // Otherwise a second dialog loops, letting the user pick elements for the family
            // header row, the grouping header row and the data rows. The copies are made inside a
            // SubTransaction that OK commits and Cancel or any failure rolls back.
            zaltezaChoosedCategories PreparedChoosedCategories = oChoosedCategories.Clone();
            DataTable oColumns = _dsData.Tables["Columns"].Copy();
            DataTable dtElementCounts = _dsData.Tables["ElementCounts"].Copy();

            List<string> removedCategories = new List<string>();
            int category = 0;
            // The index advances only when a category is kept, because RemoveCategory moves the
            // following categories down into the current index.
            while (category < PreparedChoosedCategories.Categories.Count)
            {
                zaltezaChoosedCategory choosedCategory = PreparedChoosedCategories.Categories[category];
                if (!MyCategories.IsCategoryAllowed(choosedCategory.Id, MyCategories.CategorySetType.Categories4AnalyseData))
                {
                    removedCategories.Add(choosedCategory.Name);
                    // Only the first Columns row whose name contains the category name is removed.
                    // The loop breaks at once, which also stops the foreach from continuing over
                    // the changed row collection.
                    foreach (DataRow oRow in oColumns.Rows)
                    {
                        //Если найдено название элемента (или его части), удалим его
                        if (oRow["Name"].ToString().Contains(choosedCategory.Name))
                        {
                            // Dropping the matching count column keeps ElementCounts aligned with
                            // the Columns table.
                            dtElementCounts.Columns.Remove((string)oRow["Name"]);
                            oColumns.Rows.Remove(oRow);
                            break;
                        }
                    }
                    PreparedChoosedCategories.RemoveCategory(choosedCategory.Id, choosedCategory.Name);
                }
                else
                {
                    category += 1;
                }
            }
            //Нам не нужна таблица с колонками, если removedCategories пуст, то нет в элементах изменений
            if (removedCategories.Count > 0)
            {
                // Once columns are gone, some rows may have no counts left. A row stays only if
                // some column from the first count column onward holds a value.
                int loopTo2 = PreparedChoosedCategories.GroupingFields.Count;
                int i = 0;
                while (i < dtElementCounts.Rows.Count)
                {
                    bool canBeRemoved = true;
                    DataRow drow = dtElementCounts.Rows[i];
                    // With 3 grouping fields and 5 columns, indexes 3 and 4 are checked. A row
                    // with DBNull in both is removed, and i is not advanced, because the next row
                    // moves into index i.
                    for (category = loopTo2; category <= dtElementCounts.Columns.Count - 1; category++)
                    {
                        if (!(drow[category] is DBNull))
                        {
                            canBeRemoved = false;
                            break;
                        }
                    }

                    if (canBeRemoved)
                    {
                        dtElementCounts.Rows.Remove(drow);
                    }
                    else
                    {
                        i += 1;
                    }
                }

                // With every category removed there is nothing to draw, so the command ends.
                if (PreparedChoosedCategories.Categories.Count == 0)
                {
                    return;
                }
            }

            // Rebuilds the legend from the filtered counts, but only when all three blocks already
            // have copies.
            RefreshLegendBlock(oLegendBlock, dtElementCounts, PreparedChoosedCategories, frmAnalyseQuantity.dgData);

            // The legend dialog is shown only while some block still has no copies.
            if (oLegendBlock.Grouping.Arrayed.Count <= 0 || oLegendBlock.Family.Arrayed.Count <= 0 || oLegendBlock.Quantity.Arrayed.Count <= 0)
            {
                var dgData = frmAnalyseQuantity.dgData;
                // The filtered table takes its columns and cell values from the grid, so columns
                // hidden in the grid are left out of the legend.
                var elementCountsFiltered = PrepareDataTableForArray(dtElementCounts, ref dgData);
                // A table cannot be removed while a relation or constraint still refers to it, so
                // the LevelsData relation and constraint from an earlier Vertical round are
                // dropped first.
                if (_dsData.Tables.Contains("ElementCountsFiltered"))
                {
                    if (_dsData.Relations.Contains("LevelsData"))
                    {
                        _dsData.Relations.Remove("LevelsData");
                    }
                    if (_dsData.Tables["ElementCountsFiltered"].Constraints.Contains("LevelsData"))
                    {
                        _dsData.Tables["ElementCountsFiltered"].Constraints.Remove("LevelsData");
                    }
                    _dsData.Tables.Remove("ElementCountsFiltered");
                }
                _dsData.Tables.Add(elementCountsFiltered);

                // Symbols lists every family type in the document by its family-and-type name.
                // GetSymbol uses it to map types found in other documents to types in this one.
                var symbols = GetFamilySymbolsData();
                if (_dsData.Tables.Contains("Symbols"))
                {
                    _dsData.Tables.Remove("Symbols");
                }
                _dsData.Tables.Add(symbols);

                string buttonOKText = Ac.Mui.Localization.GetString("buttonUpdateLegend");
                // The form receives the number of categories, the number of family type columns
                // and the number of loaded elements.
                FormArrayLevelDataTable frmTransformLegendProfile = new FormArrayLevelDataTable(this,
                    buttonOKText, ref oLegendBlock, PreparedChoosedCategories.Categories.Count, oColumns.Rows.Count,
                    _dsData.Tables["Elements"].Rows.Count);

                // Created after the first ShowDialog and reused across rounds, so every copy made
                // by Horizontal, HorizontalGrouping and Vertical is undone together by Cancel.
                SubTransaction localTransaction = null;
                while (true)
                {
                    frmTransformLegendProfile.ShowDialog();
                    if (localTransaction == null)
                    {
                        localTransaction = new SubTransaction(this._uiApp.ActiveUIDocument.Document);
                        localTransaction.Start();
                    }
                    try
                    {
                        // OK commits what the rounds created. If no block has any selected
                        // elements, nothing is saved; otherwise the block state is stored in the
                        // active view.
                        if (Operators.CompareString(frmTransformLegendProfile.ExitCode, "OK", false) == 0)
                        {
                            if (localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                            {
                                localTransaction.Commit();
                            }
                            if (oLegendBlock.Family.Selected.Count == 0 && oLegendBlock.Grouping.Selected.Count == 0 && oLegendBlock.Quantity.Selected.Count == 0)
                            {
                                return;
                            }

                            oLegendBlock.SaveData(this._uiApp.ActiveUIDocument.Document.ActiveView);
                        }

                        if (Operators.CompareString(frmTransformLegendProfile.ExitCode, "Cancel", false) == 0 && localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            localTransaction.RollBack();
                        }


                        // The branches below each handle one round and use continue to show the
                        // dialog again. OK and Cancel fall through to the break after the try.
                        if (Operators.CompareString(frmTransformLegendProfile.ExitCode, "AdjustView", false) == 0)
                        {
                            SelectionUtils.PickOne(_uiApp.ActiveUIDocument);
                            frmTransformLegendProfile.ExitCode = "";
                            continue;
                        }

                        if (Operators.CompareString(frmTransformLegendProfile.ExitCode, "Horizontal", false) == 0)
                        {
                            SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                            // WindowSelect lets the user box the elements to copy; nothing happens
                            // when it returns false.
                            if (SelectionUtils.WindowSelect(_uiApp.ActiveUIDocument))
                            {
                                // The selection must contain at least one legend text annotation;
                                // otherwise the dialog simply reopens.
                                if (!CheckLegendTextList())
                                {
                                    frmTransformLegendProfile.ExitCode = "";
                                    continue;
                                }

                                // The selected elements are recorded in the block before copying,
                                // so a later rebuild can select them again.
                                oLegendBlock.Family.AddSelected(SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument));
                                // The spacing comes from horizontal detail lines in the selection.
                                // -1 means none were found or their lengths differ. The exception
                                // is caught below, which rolls back and ends the command.
                                double directiondistance = GetDirectiondistance("H");
                                if (directiondistance < 0.0)
                                {
                                    throw new InvalidProgramException();
                                }
                                int groupingFieldCount = PreparedChoosedCategories.GroupingFields.Count;
                                // One copy per family type column. More than 200 rolls back and
                                // ends the command. For example, 3 grouping fields and 11 columns
                                // give 8 copies.
                                if (elementCountsFiltered.Columns.Count - groupingFieldCount > 200)
                                {
                                    if (localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        localTransaction.RollBack();
                                    }
                                    return;
                                }
                                var topLevel = ArrayWithoutAssociate("H", directiondistance, elementCountsFiltered.Columns.Count - groupingFieldCount);
                                oLegendBlock.Family.AddArrayed(topLevel);
                                // Fills the header texts of the copies from the column names,
                                // starting at the first count column, then points each copy's
                                // legend component at the matching family type.
                                SetTextNoteFromDataTable(topLevel.ToList(), ref elementCountsFiltered, groupingFieldCount);
                                var legends = topLevel.ToList();
                                //make a new variable to store information elements
                                var tempInfoData = _dsData.Tables["Elements"];
                                SetLegendComponentsFromDataTable(legends, ref elementCountsFiltered, ref tempInfoData, groupingFieldCount);
                            }
                            frmTransformLegendProfile.ExitCode = "";
                            continue;
                        }

                        if (Operators.CompareString(frmTransformLegendProfile.ExitCode, "HorizontalGrouping", false) == 0)
                        {
                            SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                            if (SelectionUtils.WindowSelect(_uiApp.ActiveUIDocument))
                            {
                                if (!CheckLegendTextList())
                                {
                                    frmTransformLegendProfile.ExitCode = "";
                                    continue;
                                }

                                oLegendBlock.Grouping.AddSelected(SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument));
                                // The sign is flipped so grouping copies go in negative X, to the
                                // left of the selection; a spacing of 0.5 gives -0.5. A failed
                                // measurement of -1 becomes +1 and is rejected by the check below.
                                double groupingDistance = GetDirectiondistance("H") * -1.0;
                                if (groupingDistance > 0.0)
                                {
                                    throw new InvalidProgramException();
                                }
                                if (PreparedChoosedCategories.GroupingFields.Count > 200)
                                {
                                    if (localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        localTransaction.RollBack();
                                    }
                                    return;
                                }
                                // One copy per grouping field. The grid's column captions then
                                // become the header texts.
                                var values = ArrayWithoutAssociate("H", groupingDistance, PreparedChoosedCategories.GroupingFields.Count);
                                oLegendBlock.Grouping.AddArrayed(values);
                                PreparedChoosedCategories.SetCaptions4GroupingFieldsField(frmAnalyseQuantity.dgData);
                                SetTextNoteFromGroupingFields(values.ToList(), PreparedChoosedCategories);
                            }
                            frmTransformLegendProfile.ExitCode = "";
                            continue;
                        }

                        if (Operators.CompareString(frmTransformLegendProfile.ExitCode, "Vertical", false) == 0)
                        {
                            SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                            if (SelectionUtils.WindowSelect(_uiApp.ActiveUIDocument))
                            {
                                oLegendBlock.Quantity.AddSelected(SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument));
                                // Vertical spacing comes from vertical detail lines.
                                // ArrayWithoutAssociate negates it so that rows go downward in Y.
                                double arrayDistance = GetDirectiondistance("V");
                                if (arrayDistance < 0.0)
                                {
                                    throw new InvalidProgramException();
                                }
                                DataTable dtSource = elementCountsFiltered;
                                DataView dsLevelData = dtSource.DefaultView;
                                dsLevelData.RowFilter = "";
                                // The sort string follows the grouping fields, so rows with the
                                // same first-field value are contiguous. The data loop below
                                // depends on that to know where each subtotal goes.
                                dsLevelData.Sort = PreparedChoosedCategories.GetGroupingFieldsSortString();
                                // Distinct values of the first grouping field give one row per
                                // level, in the sorted view's order.
                                DataTable dtLevel = dsLevelData.ToTable(true, PreparedChoosedCategories.GroupingFields[0].FieldName);
                                dtLevel.TableName = "LevelsData";
                                // Every level row gets the same GrandTotal key, so the GrandTotal
                                // table built below has a single row that is the parent of all
                                // levels.
                                dtLevel.Columns.Add("GrandTotal");
                                foreach (DataRow dr in dtLevel.Rows)
                                {
                                    dr["GrandTotal"] = "T";
                                }

                                // Relations named LevelsData or GrandTotal from a previous
                                // Vertical round are removed before their tables. A DataSet
                                // rejects a duplicate relation name, and a table still referenced
                                // by a relation cannot be removed.
                                if (_dsData.Relations.Contains("LevelsData"))
                                {
                                    _dsData.Relations.Remove("LevelsData");
                                }
                                if (_dsData.Relations.Contains("GrandTotal"))
                                {
                                    _dsData.Relations.Remove("GrandTotal");
                                }
                                if (_dsData.Tables.Contains("LevelsData"))
                                {
                                    _dsData.Tables["LevelsData"].Constraints.Clear();
                                    _dsData.Tables.Remove("LevelsData");
                                }

                                _dsData.Tables.Add(dtLevel);

                                // Distinct on GrandTotal gives exactly one row, because every
                                // level row holds the same key.
                                DataTable dtGrandTotal = dtLevel.DefaultView.ToTable(true, new[] { "GrandTotal" });
                                dtGrandTotal.TableName = "GrandTotal";
                                if (_dsData.Tables.Contains("GrandTotal"))
                                {
                                    _dsData.Tables["GrandTotal"].Constraints.Clear();
                                    _dsData.Tables.Remove("GrandTotal");
                                }

                                _dsData.Tables.Add(dtGrandTotal);
                                // LevelsData links each level row to its rows in
                                // ElementCountsFiltered by the first grouping field. GrandTotal
                                // links the single total row to every level row.
                                DataSetUtilities.AddRelation(ref _dsData, "LevelsData", "LevelsData", PreparedChoosedCategories.GroupingFields[0].FieldName, "ElementCountsFiltered", PreparedChoosedCategories.GroupingFields[0].FieldName);
                                DataSetUtilities.AddRelation(ref _dsData, "GrandTotal", "GrandTotal", "GrandTotal", "LevelsData", "GrandTotal");
                                int loopTo10 = PreparedChoosedCategories.GroupingFields.Count;
                                for (category = loopTo10; category <= dtSource.Columns.Count - 1; category++)
                                {
                                    string columnName = dtSource.Columns[category].ColumnName;
                                    dtLevel.Columns.Add(columnName, typeof(int));
                                    // Each total column is an expression that sums that column
                                    // over all level rows through the GrandTotal relation, so it
                                    // reflects the level sums once they are written below.
                                    dtGrandTotal.Columns.Add(columnName, typeof(int), "Sum(Child.[" + columnName + "])");
                                }

                                // Per-level sums are written here by filtering the data rows on
                                // the level value. For example, a level whose rows hold 2 and 3 in
                                // a column gets 5 in that column.
                                foreach (DataRow drowlevels in dtLevel.Rows)
                                {
                                    string columnName = "";
                                    var oValue = drowlevels[dtLevel.Columns[0].ColumnName];
                                    string rowFilter = MyDataSet.GetString4RowFilter(dtLevel.Columns[0].ColumnName, oValue);
                                    DataView dsRowsData = new DataView(dtSource, rowFilter, "", DataViewRowState.CurrentRows);
                                    int loopTo12 = PreparedChoosedCategories.GroupingFields.Count;
                                    for (category = loopTo12; category <= dtSource.Columns.Count - 1; category++)
                                    {
                                        columnName = dtSource.Columns[category].ColumnName;
                                        int intValue = 0;
                                        foreach (DataRowView drowelements in dsRowsData)
                                        {
                                            DataRow drow = drowelements.Row;
                                            intValue += MyDataSet.GetIntegerValue(drow[columnName]);
                                        }
                                        drowlevels[columnName] = intValue;
                                    }
                                }

                                // Each level needs five extra rows (two blank, one subtotal, two
                                // blank), and the grand total needs five more. For example, 3 data
                                // rows on two levels need 3 + 2 * 5 + 5 = 18 rows. More than 200
                                // rolls back and ends the command.
                                int rowsCount = dtSource.Rows.Count + dtLevel.Rows.Count * 5 + 5;
                                List<Element> array = null;
                                if (rowsCount > 200)
                                {
                                    if (localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        localTransaction.RollBack();
                                    }
                                    return;
                                }
                                try
                                {
                                    // Copies the selected row rowsCount times downward. A failure
                                    // closes the legend dialog and ends the command.
                                    array = ArrayWithoutAssociate("V", arrayDistance, rowsCount);
                                    oLegendBlock.Quantity.AddArrayed(array);
                                }
                                catch (Exception exception)
                                {
                                    ProjectData.SetProjectError(exception);
                                    if (frmTransformLegendProfile != null)
                                    {
                                        frmTransformLegendProfile.Close();
                                    }
                                    ProjectData.ClearProjectError();
                                    if (localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        localTransaction.RollBack();
                                    }
                                    return;
                                }

                                if (array != null)
                                {
                                    Dictionary<int, Element> elements = new Dictionary<int, Element>();
                                    Dictionary<int, Element> elementsLocationPoints = new Dictionary<int, Element>();
                                    Dictionary<int, Element> detailItems = new Dictionary<int, Element>();
                                    // Only the text annotations of the copies are used. They land
                                    // in elementsLocationPoints, the second dictionary, which is
                                    // the text list.
                                    GetLegendElements(array.ToList(), ref elements, ref elementsLocationPoints, ref detailItems);
                                    // Built from the text elements and half the row spacing.
                                    // GetRowElements(n) then gives the texts of table row n, and
                                    // each cell is addressed by its index in that view.
                                    zaltezaElementsLocationPoints oLocationPoints = new zaltezaElementsLocationPoints(elementsLocationPoints, Math.Abs(arrayDistance) / 2.0);

                                    // The first grouping field is the level that triggers
                                    // subtotals. Its value in the first sorted row starts the
                                    // comparison.
                                    string oldLevel = PreparedChoosedCategories.GroupingFields[0].FieldName;
                                    var elValue = dsLevelData[0][oldLevel];

                                    string strOldLevel = DataSetUtilities.GetStringValue(elValue, "");
                                    // textListRow is the table row being written. It starts at -1
                                    // so the first data row goes to row 0. j is the cell index
                                    // within that row.
                                    int textListRow = -1; // строка таблицы
                                    int j = -1; // колонка таблицы
                                    foreach (DataRowView dr in dsLevelData)
                                    {
                                        DataRow dataRow = dr.Row;
                                        j = -1;
                                        textListRow += 1; // новий рядок
                                        DataView oRowViews = oLocationPoints.GetRowElements(textListRow);

                                        // When the level changes, the row counter steps back one,
                                        // SetLevelSubtotal advances it through its five rows, and
                                        // it steps forward again for the data row. For example,
                                        // with rows A1, A2, B1: A1 and A2 take rows 0 and 1, the
                                        // subtotal block for A takes rows 2 to 6, and B1 lands on
                                        // row 7.
                                        if (Operators.CompareString(DataSetUtilities.GetStringValue(dataRow[oldLevel], ""), strOldLevel, false) != 0)
                                        {
                                            // знайшли інший Level -> підсумковий рядок по Level
                                            // рядок повинен бути в позиції textListRow - 1
                                            textListRow -= 1;
                                            SetLevelSubtotal(oLocationPoints, ref textListRow, ref dtLevel, ref strOldLevel, ref PreparedChoosedCategories, ref dtSource, ref oldLevel);
                                            // The new level becomes the reference value for the
                                            // next change.
                                            strOldLevel = Conversions.ToString(dataRow[oldLevel]);
                                            // зсунемося на позицію нового рядка
                                            textListRow += 1;
                                            oRowViews = oLocationPoints.GetRowElements(textListRow);
                                        }

                                        var ef = PreparedChoosedCategories.GroupingFields;
                                        // Grouping values fill the first cells of the row and the
                                        // counts follow from the first count column, so cell j
                                        // matches data column j.
                                        foreach (var category2 in ef)
                                        {
                                            j += 1;
                                            SetLegendAnnotationParameters(oRowViews, ref j, DataSetUtilities.GetStringValue(dataRow[category2.FieldName], ""));
                                        }

                                        int loopTo18 = PreparedChoosedCategories.GroupingFields.Count;
                                        for (category = loopTo18; category <= dtSource.Columns.Count - 1; category++)
                                        {
                                            j += 1;
                                            SetLegendAnnotationParameters(oRowViews, ref j, DataSetUtilities.GetStringValue(dataRow[category], ""));
                                        }
                                    }

                                    // підсумок по останньому Level
                                    SetLevelSubtotal(oLocationPoints, ref textListRow, ref dtLevel, ref strOldLevel, ref PreparedChoosedCategories, ref dtSource, ref oldLevel);
                                    // загальний підсумок
                                    SetTotal(oLocationPoints, ref textListRow, ref dtGrandTotal, ref PreparedChoosedCategories, ref dtSource);
                                }
                            }
                            // Reset so this round's command is not read again after the next
                            // ShowDialog.
                            frmTransformLegendProfile.ExitCode = "";
                            continue;
                        }
                    }
                    catch (Exception exception1)
                    {
                        // Any failure in a round, including the InvalidProgramException thrown for
                        // a bad spacing, rolls back every copy made since the dialog opened and
                        // ends the command.
                        ProjectData.SetProjectError(exception1);
                        if (localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            localTransaction.RollBack();
                        }
                        ProjectData.ClearProjectError();
                        return;
                    }
                    // Reached after OK, Cancel or an unknown exit code, and ends the legend dialog
                    // loop.
                    break;
                }
                // After a commit the status is no longer Started, so only work that was never
                // committed is rolled back here.
                if (localTransaction != null & localTransaction.GetStatus() == TransactionStatus.Started)
                {
                    localTransaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Удаление Legend Blocks elements
        /// </summary>
        /// <param name="oLegendBlock"></param>
        private void RemoveArrayedElements(zaltezaBidLegendBlock oLegendBlock)
        {
            // For each of the Family, Grouping and Quantity blocks, deletes the arrayed copies
            // whose UID is not among that block's selected elements, so the selected elements
            // themselves survive. Each block has its own try, so a failure in one block does not
            // stop the others, and every exception is swallowed.
            try
            {
                if (oLegendBlock != null)
                {
                    try
                    {
                        if (oLegendBlock.Family != null & oLegendBlock.Family.Arrayed != null & oLegendBlock.Family.Arrayed.Count > 0)
                        {
                            var doc = this._uiApp.ActiveUIDocument.Document;
                            // Operators.CompareString with false as its last argument compares the
                            // UIDs as binary, case-sensitive strings.
                            var removeUIDs = oLegendBlock.Family.Arrayed.Where(uid => !oLegendBlock.Family.Selected.Any(x => Operators.CompareString(x.UID, uid.UID, false) == 0)).
                                Select(uid => uid.UID);
                            DocumentUtils.DeleteElements(doc, removeUIDs.ToList());
                        }
                    }
                    catch (Exception exception)
                    {
                        ProjectData.SetProjectError(exception);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        if (oLegendBlock.Grouping != null & oLegendBlock.Grouping.Arrayed != null & oLegendBlock.Grouping.Arrayed.Count > 0)
                        {
                            var doc = this._uiApp.ActiveUIDocument.Document;
                            var removeUIDs = oLegendBlock.Grouping.Arrayed.Where(uid => !oLegendBlock.Grouping.Selected.Any(x => Operators.CompareString(x.UID, uid.UID, false) == 0)).
                                Select(uid => uid.UID);
                            DocumentUtils.DeleteElements(doc, removeUIDs.ToList());
                        }
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        ProjectData.ClearProjectError();
                    }
                    try
                    {
                        if (oLegendBlock.Quantity != null & oLegendBlock.Quantity.Arrayed != null & oLegendBlock.Quantity.Arrayed.Count > 0)
                        {
                            var doc = this._uiApp.ActiveUIDocument.Document;
                            var removeUIDs = oLegendBlock.Quantity.Arrayed.Where(uid => !oLegendBlock.Quantity.Selected.Any(x => Operators.CompareString(x.UID, uid.UID, false) == 0)).
                                Select(uid => uid.UID);
                            DocumentUtils.DeleteElements(doc, removeUIDs.ToList());
                        }
                    }
                    catch (Exception exception2)
                    {
                        ProjectData.SetProjectError(exception2);
                        ProjectData.ClearProjectError();
                    }
                }
            }
            catch (Exception exception3)
            {
                ProjectData.SetProjectError(exception3);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Проверяет, есть ли Legend Component в выделенном
        /// </summary>
        /// <returns></returns>
        private bool CheckLegendTextList()
        {
            // Returns true when the current selection holds at least one legend text annotation as
            // recognised by GetLegendElements. Returns false otherwise, or when an error occurs
            // while checking.
            bool result;
            Dictionary<int, Element> elements = new Dictionary<int, Element>();
            Dictionary<int, Element> elementsLocationPoints = new Dictionary<int, Element>();
            Dictionary<int, Element> detailItems = new Dictionary<int, Element>();
            GetLegendElements(SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument), ref elements, ref elementsLocationPoints, ref detailItems);
            try
            {
                if (elementsLocationPoints.Count == 0)
                {
                    result = false;
                    return result;
                }
                result = true;
                return result;
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
            }
            ProjectData.ClearProjectError();
            result = false;
            return result;
        }
        /// <summary>
        /// Определить расстояние между выделенными элементами
        /// </summary>
        /// <returns></returns>
        private double GetDirectiondistance(string direction)
        {
            // Measures the copy spacing from detail lines in the selection: horizontal lines for
            // H, vertical lines for V, with 0.001 as the tolerance on end point coordinates. All
            // qualifying lines must share one length within 0.001, and that length is returned. -1
            // comes back when there is none or when two lengths differ. For example, horizontal
            // lines of 0.5 and 0.5005 give 0.5, but 0.5 and 0.6 give -1. Lines in the other
            // direction, curves and other elements are ignored.
            double distance = -1.0;
            List<Element> selectedElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
            foreach (Element oElement in selectedElements)
            {
                if (oElement is DetailLine)
                {
                    DetailLine line1 = (DetailLine)oElement;
                    if (line1.GeometryCurve != null && line1.GeometryCurve is Line)
                    {
                        Line line = (Line)line1.GeometryCurve;
                        XYZ startPoint = CurveUtils.GetEndPoint(line, 0);
                        XYZ endPoint = CurveUtils.GetEndPoint(line, 1);
                        switch (direction)
                        {
                            case "H":
                                if (Math.Abs(startPoint.Y - endPoint.Y) < 0.001)
                                {
                                    // distance starts at -1, so the first matching line sets it
                                    // and later lines are compared against it.
                                    if (distance < 0)
                                    {
                                        distance = line.Length;
                                    }
                                    else
                                    {
                                        if (Math.Abs(distance - line.Length) > 0.001)
                                        {
                                            return -1;
                                        }
                                    }
                                }
                                break;

                            case "V":
                                if (Math.Abs(startPoint.X - endPoint.X) < 0.001)
                                {
                                    if (distance < 0)
                                    {
                                        distance = line.Length;
                                    }
                                    else
                                    {
                                        if (Math.Abs(distance - line.Length) > 0.001)
                                        {
                                            return -1;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            return distance;
        }

        /// <summary>
        /// Generate subtotal row
        /// </summary>
        /// <param name="oLocationPoints">location points of table</param>
        /// <param name="textListRowNum">quantity of rows used</param>
        /// <param name="dtLevels">data table with levels</param>
        /// <param name="oldLevel">previous level name, for data filtering</param>
        /// <param name="oChoosedCategories">categories for table configuration</param>
        /// <param name="dtData">table with family names</param>
        /// <param name="LevelFieldName">level field anme</param>
        private void SetLevelSubtotal(zaltezaElementsLocationPoints oLocationPoints, ref int textListRowNum, ref DataTable dtLevels, ref string oldLevel, ref zaltezaChoosedCategories oChoosedCategories, ref DataTable dtData, ref string LevelFieldName)
        {
            // Uses the five table rows after the current one: two cleared rows, the subtotal row
            // and two more cleared rows, and leaves textListRowNum on the last of them. The
            // subtotal row holds "Subtotal" in its first cell, blanks in the other grouping cells,
            // then the level's sums from dtLevels, with 0 where the value is empty.
            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
            textListRowNum += 1;
            DataView oRowViews = oLocationPoints.GetRowElements(textListRowNum);
            int j = -1;
            j += 1;
            SetLegendAnnotationParameters(oRowViews, ref j, "Subtotal");
            int loopTo = oChoosedCategories.GroupingFields.Count - 1;
            for (int i = 1; i <= loopTo; i++)
            {
                j += 1;
                SetLegendAnnotationParameters(oRowViews, ref j, "");
            }

            //get the matching row of Level
            DataView dsLevelRow;
            // Levels with no value were read as an empty string through GetStringValue, so they
            // are looked up with IS NULL.
            if (Operators.CompareString(oldLevel, "", false) == 0)
            {
                dsLevelRow = new DataView(dtLevels, "[" + LevelFieldName + "] is NULL", "", DataViewRowState.CurrentRows);
            }
            else
            {
                dsLevelRow = new DataView(dtLevels, "[" + LevelFieldName + "]='" + DataSetUtilities.SqlEncode(oldLevel) + "'", "", DataViewRowState.CurrentRows);
            }

            // dtLevels holds distinct level values, so one match is expected. If there is not
            // exactly one match, the count cells of the subtotal row are left as they are.
            if (dsLevelRow.Count == 1)
            {
                int loopTo1 = oChoosedCategories.GroupingFields.Count;
                for (int startColNum = loopTo1; startColNum <= dtData.Columns.Count - 1; startColNum++)
                {
                    j += 1;
                    string columnName = dtData.Columns[startColNum].ColumnName;
                    SetLegendAnnotationParameters(oRowViews, ref j, DataSetUtilities.GetStringValue(dsLevelRow[0][columnName], "0"));
                }
            }

            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
        }
        /// <summary>
        /// Advances to the next row and blanks every text cell in it. The loop index is passed by
        /// ref, but SetLegendAnnotationParameters does not change it.
        /// </summary>
        private void ClearRow(zaltezaElementsLocationPoints oLocationPoints, ref int textListRowNum, ref zaltezaChoosedCategories oChoosedCategories, ref DataTable dtData)
        {
            textListRowNum += 1;
            DataView oRowViews = oLocationPoints.GetRowElements(textListRowNum);
            for (int i = 0; i <= oRowViews.Count - 1; i++)
            {
                SetLegendAnnotationParameters(oRowViews, ref i, "");
            }
        }

        /// <summary>
        /// Задает текст в ячейку таблицы BID_Legend
        /// </summary>
        /// <param name="dvRowTextLists">DataView с текстовыми объектами</param>
        /// <param name="textListColumnNum">Номер колонки</param>
        /// <param name="value">Значение</param>
        private void SetLegendAnnotationParameters(DataView dvRowTextLists, ref int textListColumnNum, string value)
        {
            Parameter oParameter = null;

            // Takes the Id from row textListColumnNum of the view and resolves the element. The
            // dynamic cast lets the runtime pick the GetElement overload from the Id's actual
            // type. As in the static overload, a single parameter or the Text parameter is
            // written, and only when it stores a string.
            Element element = (Element)CollectorUtils.GetElement(_uiApp.ActiveUIDocument, (dynamic)dvRowTextLists[textListColumnNum]["Id"]);
            if (element != null)
            {
                if (ParameterUtilsAc.ParametersSet(element).Size != 1)
                {
                    oParameter = ParameterUtilsAc.GetParameter(element, "Text");
                }
                else
                {
                    var parametersSet = ParameterUtilsAc.ParametersSet(element);
                    foreach (Parameter parameter in parametersSet)
                    {
                        oParameter = parameter;
                    }
                }

                if (oParameter != null)
                {
                    if (oParameter.StorageType == StorageType.String)
                    {
                        oParameter.Set(value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the count column names, from iStarFromColumn on, into the legend texts of the
        /// copies in order: text n gets column iStarFromColumn + n - 1.
        /// </summary>
        private void SetTextNoteFromDataTable(List<Element> oElementSet, ref DataTable dtData, int iStarFromColumn)
        {
            var components = new Dictionary<int, Element>();
            var texts = new Dictionary<int, Element>();
            var detailItems = new Dictionary<int, Element>();
            GetLegendElements(oElementSet, ref components, ref texts, ref detailItems);
            for (int n = 1; n <= texts.Count && iStarFromColumn + n - 1 < dtData.Columns.Count; n++)
            {
                SetLegendAnnotationParameters(ref texts, ref n, dtData.Columns[iStarFromColumn + n - 1].ColumnName);
            }
        }

        /// <summary>
        /// Writes the grouping fields' captions (their names where no caption is set) into the
        /// legend texts of the copies in order: text n gets grouping field n.
        /// </summary>
        private void SetTextNoteFromGroupingFields(List<Element> oElementSet, zaltezaChoosedCategories oChoosedCategories)
        {
            var components = new Dictionary<int, Element>();
            var texts = new Dictionary<int, Element>();
            var detailItems = new Dictionary<int, Element>();
            GetLegendElements(oElementSet, ref components, ref texts, ref detailItems);
            for (int n = 1; n <= texts.Count && n <= oChoosedCategories.GroupingFields.Count; n++)
            {
                var field = oChoosedCategories.GroupingFields[n - 1];
                SetLegendAnnotationParameters(ref texts, ref n, string.IsNullOrEmpty(field.Caption) ? field.FieldName : field.Caption);
            }
        }

        /// <summary>
        /// Надписать таблицу BID_LEGEND
        /// </summary>
        /// <param name="oElementSet">Персчень выделенных элементов</param>
        /// <param name="dtData">DataTable c данными, подлежащими выводу</param>
        /// <param name="dtElements">Таблица с данными по характеристикам выводимых элементов</param>
        private void SetLegendComponentsFromDataTable(List<Element> oElementSet, ref DataTable dtData, ref DataTable dtElements, int iStarFromColumn)
        {
            // Walks the copies in order and gives each legend component one count column. The
            // Elements rows named like that column supply the element whose type the component is
            // to show. The category test compares against the built-in category value, because the
            // category id of a built-in category equals that value.
            int oLine = (int)BuiltInCategory.OST_LegendComponents;
            // The column index starts at the first count column and advances once per legend
            // component that has the LEGEND_COMPONENT parameter, so component n gets count column
            // n.
            int j = iStarFromColumn;
            int count = 0;
            foreach (Element oElement in oElementSet)
            {
                try
                {
                    if (oElement.Category != null)
                    {
                        if (oElement.Category.Id.IntOrLong() == oLine)
                        {
                            // count numbers the legend components met so far. The first one is
                            // handled differently below when no type can be found.
                            count += 1;
                            Parameter oParameter = oElement.get_Parameter(BuiltInParameter.LEGEND_COMPONENT);
                            if (oParameter != null)
                            {
                                string columnName = dtData.Columns[j].ColumnName;
                                // The Elements rows named like the column are tried in order. The
                                // first row from the active document, or the first from another
                                // document with a type name, decides the result and ends the
                                // search.
                                DataView dsElementName = new DataView(dtElements, "[Name] = '" + DataSetUtilities.SqlEncode(columnName) + "'", "", DataViewRowState.CurrentRows);
                                foreach (DataRowView drowSymbols in dsElementName)
                                {
                                    Element drowValueElement = (Element)drowSymbols.Row["Element"];
                                    Element drowValueSymbol = ElementInfoUtils.GetObjectTypeAsElement(drowValueElement, null);
                                    // For an element of the active document, its type is assigned
                                    // directly; without a type, the component is deleted.
                                    if (DocumentUtils.IsActiveUIDocument(_uiApp, drowValueElement.Document))
                                    {
                                        if (drowValueSymbol != null)
                                        {
                                            oParameter.Set(drowValueSymbol.Id);
                                        }
                                        else
                                        {
                                            DocumentUtils.DeleteElement(this._uiApp.ActiveUIDocument.Document, oElement);
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // For an element from another document, its type cannot be
                                        // assigned here, so its family-and-type name is matched
                                        // against the Symbols table of this document.
                                        string typeName = ParameterUtilsAc.GetParameterValueString(drowValueSymbol, BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM);
                                        if (Operators.CompareString(typeName, "", false) != 0)
                                        {
                                            Element oSymbol = GetSymbol(typeName);
                                            if (oSymbol != null)
                                            {
                                                oParameter.Set(oSymbol.Id);
                                            }
                                            else
                                            {
                                                if (oParameter.Element != null)
                                                {
                                                    Element oParameterElement = oParameter.Element;
                                                    // When no matching type exists, the component is
                                                    // deleted, except the first one, which is only
                                                    // hidden in the active view.
                                                    if (count != 1)
                                                    {
                                                        DocumentUtils.DeleteElement(this._uiApp.ActiveUIDocument.Document, oParameterElement);
                                                    }
                                                    else
                                                    {
                                                        ViewUtils.HideElement(this._uiApp.ActiveUIDocument.Document.ActiveView, oParameterElement);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                                j += 1;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A failure on one element, such as running out of count columns, is
                    // swallowed, and the next element is processed.
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Получить FamilySymbol
        /// </summary>
        /// <param name="name">Имя FamilySymbol</param>
        /// <returns>FamilySymbol</returns>
        private Element GetSymbol(string name)
        {
            // Returns the first element in Symbols whose Name equals name. Returns null when there
            // is none or when the lookup fails.
            Element result;
            try
            {
                DataView dvSymbols = new DataView(_dsData.Tables["Symbols"], "[Name] = '" + DataSetUtilities.SqlEncode(name) + "'", "", DataViewRowState.CurrentRows);
                if (dvSymbols.Count > 0)
                {
                    result = (Element)dvSymbols[0]["ElementObject"];
                    return result;
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
            }
            result = null;
            ProjectData.ClearProjectError();
            return result;
        }

        /// <summary>
        /// Find elements of Legend Blocks table
        /// </summary>
        /// <param name="oElementSet">Original list of elements</param>
        /// <param name="ComponentList">Dictionary of components</param>
        /// <param name="TextList">Dictionary of texts</param>
        /// <param name="DetailItems">Dictionary of Detail Items</param>
        /// <returns></returns>
        public bool GetLegendElements(List<Element> oElementSet, ref Dictionary<int, Element> ComponentList, ref Dictionary<int, Element> TextList, ref Dictionary<int, Element> DetailItems)
        {
            // Same classification as the static GetLegendElements, but using this instance's
            // application. Callers here pass their text dictionary in the second place, so the
            // texts end up in what they call elementsLocationPoints.
            int annotationSymbolCatagoryId = (int)_uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_GenericAnnotation].Id.IntOrLong();
            int detailItemCatagoryId = (int)_uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_DetailComponents].Id.IntOrLong();
            // Loop through each element of the original set
            foreach (Element oElement in oElementSet)
            {
                bool componentElement = false;
                // If it is a Component curve line
                Parameter oParameter = oElement.get_Parameter(BuiltInParameter.LEGEND_COMPONENT);
                if (oParameter != null)
                {
                    if (CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, oParameter.AsElementId()) != null)
                    {
                        ComponentList.Add(ComponentList.Count + 1, oElement);
                        componentElement = true;
                    }
                }

                // If it is an Annotation Symbol
                if (!componentElement && oElement.Category != null && oElement.Category.Id.IntOrLong() == annotationSymbolCatagoryId && oElement is AnnotationSymbol)
                {
                    oParameter = oElement.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
                    if (oParameter != null)
                    {
                        Parameter oParameter2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, oParameter.AsElementId()).get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                        if (oParameter2 != null)
                        {
                            if (oParameter2.AsString().PadRight(LegendFamilyNameShort.Length + 1).Substring(0, LegendFamilyNameShort.Length) == LegendFamilyNameShort)
                            {
                                TextList.Add(TextList.Count + 1, oElement);
                            }
                        }
                    }
                }

                if (oElement.Category != null && oElement.Category.Id.IntOrLong() == detailItemCatagoryId && oElement is FamilyInstance)
                {
                    oParameter = oElement.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
                    if (oParameter != null)
                    {
                        Parameter oParameter2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, oParameter.AsElementId()).get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                        if (oParameter2 != null)
                        {
                            if (oParameter2.StorageType == StorageType.String)
                            {
                                if (StringUtils.CompareByLeft(oParameter2.AsString(), LegendDetailItemName))
                                {
                                    DetailItems.Add(DetailItems.Count + 1, oElement);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Генерирует строку с итогом
        /// </summary>
        /// <param name="oLocationPoints">Location points of table</param>
        /// <param name="textListRowNum">Number of the row being generated (-> [out])</param>
        /// <param name="dtTotal">Data table witn data</param>
        /// <param name="oChoosedCategories">Categories table is generated from</param>
        /// <param name="dtData">Data table witn data</param>
        private void SetTotal(zaltezaElementsLocationPoints oLocationPoints, ref int textListRowNum, ref DataTable dtTotal, ref zaltezaChoosedCategories oChoosedCategories, ref DataTable dtData)
        {
            // Same five-row layout as SetLevelSubtotal, with "Total" in the first cell. The sums
            // come from the first row of dtTotal, which is the single GrandTotal row whose columns
            // sum all levels. Empty values are written as 0.
            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
            textListRowNum += 1;
            DataView oRowViews = oLocationPoints.GetRowElements(textListRowNum);
            int j = -1;
            j += 1;
            SetLegendAnnotationParameters(oRowViews, ref j, "Total");
            int loopTo = oChoosedCategories.GroupingFields.Count - 1;
            for (int i = 1; i <= loopTo; i++)
            {
                j += 1;
                SetLegendAnnotationParameters(oRowViews, ref j, "");
            }

            int loopTo1 = oChoosedCategories.GroupingFields.Count;
            for (int startColNum = loopTo1; startColNum <= dtData.Columns.Count - 1; startColNum++)
            {
                j += 1;
                string columnName = dtData.Columns[startColNum].ColumnName;
                SetLegendAnnotationParameters(oRowViews, ref j, DataSetUtilities.GetStringValue(dtTotal.Rows[0][columnName], "0"));
            }
            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
            ClearRow(oLocationPoints, ref textListRowNum, ref oChoosedCategories, ref dtData);
        }

        /// <summary>
        /// Создает копию таблицы в которой остаются только колонки,
        ///  соответствующие засечкам в режим-таблице
        /// </summary>
        /// <param name="oDataGridView">Таблица-режим</param>
        /// <param name="dtElementCounts">Исходная таблица</param>
        /// <returns></returns>
        private DataTable PrepareDataTableForArray(DataTable dtElementCounts, ref DataGridView oDataGridView)
        {
            // Clone copies only the schema, so the rows come from the grid rather than from
            // dtElementCounts. The grid's row order and the values shown in it are what the legend
            // receives.
            DataTable dtElementCounts1 = dtElementCounts.Clone();
            dtElementCounts1.TableName = "ElementCountsFiltered";

            foreach (DataGridViewColumn oColumn in oDataGridView.Columns)
            {
                // Columns hidden in the grid are dropped. A grid column with no counterpart in the
                // table is ignored.
                if (!oColumn.Visible)
                {
                    if (dtElementCounts1.Columns.Contains(oColumn.Name))
                    {
                        dtElementCounts1.Columns.Remove(oColumn.Name);
                    }
                }
            }

            dtElementCounts1.AcceptChanges();
            foreach (DataGridViewRow oRowView in oDataGridView.Rows)
            {
                var newRow = dtElementCounts1.NewRow();
                foreach (DataGridViewColumn oColumn in oDataGridView.Columns)
                {
                    if (dtElementCounts1.Columns.Contains(oColumn.Name))
                    {
                        newRow[oColumn.Name] = oRowView.Cells[oColumn.Name].Value;
                    }
                }
                dtElementCounts1.Rows.Add(newRow);
            }

            return dtElementCounts1;
        }

        /// <summary>
        /// Возвращает DataTable со списком FamilySymbol
        /// </summary>
        /// <returns></returns>
        public DataTable GetFamilySymbolsData()
        {
            // Returns one row per family type in the document, holding the element and its
            // family-and-type name, sorted by that name. A row that fails is skipped, and a
            // failure of the whole query returns null.
            try
            {
                var oFamilySymbolCollector = CollectorUtils.GetElementsByType(_uiApp, typeof(FamilySymbol));
                var elements = oFamilySymbolCollector.Select(element =>
                {
                    return new
                    {
                        element = element,
                        elementName = ParameterUtilsAc.GetParameterValueString(element, BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM)
                    };
                }).Select(c => new { c.element, c.elementName }).OrderBy(el => el.elementName);

                var oSummbols = new DataTable("Symbols");
                oSummbols.Columns.Add("ElementObject", typeof(Element));
                oSummbols.Columns.Add("Name");

                foreach (var oElement in elements)
                {
                    try
                    {
                        var newRow = oSummbols.NewRow();
                        newRow["ElementObject"] = oElement.element;

                        string typeName = oElement.elementName;
                        newRow["Name"] = typeName;
                        oSummbols.Rows.Add(newRow);
                    }
                    catch (Exception exception)
                    {
                        ProjectData.SetProjectError(exception);
                        ProjectData.ClearProjectError();
                    }
                }

                return oSummbols;
            }
            catch (Exception exception1)
            {
                ProjectData.SetProjectError(exception1);
                DataTable result = null;
                ProjectData.ClearProjectError();
                return result;
            }
        }

        #region BID_Legend elements generation
        /// <summary>
        /// Обновление Legend Blocks
        /// </summary>
        /// <param name="oLegendBlock"></param>
        /// <param name="dtElementCounts"></param>
        /// <param name="oChoosedCategories"></param>
        /// <param name="oDataGridView"></param>
        private void RefreshLegendBlock(zaltezaBidLegendBlock oLegendBlock, System.Data.DataTable dtElementCounts, zaltezaChoosedCategories oChoosedCategories, DataGridView oDataGridView)
        {
            // Runs only when all three blocks already have copies. It deletes the Quantity, Family
            // and Grouping copies, clears the Quantity selection, and rebuilds the family and
            // grouping header rows from the current counts. The data rows are not rebuilt here.
            if (oLegendBlock.Grouping.Arrayed.Count > 0 && oLegendBlock.Family.Arrayed.Count > 0 && oLegendBlock.Quantity.Arrayed.Count > 0)
            {
                //Удалим все панели таблицы
                oLegendBlock.DeleteArrayedElements(_uiApp, oLegendBlock.Quantity);
                oLegendBlock.DeleteArrayedElements(_uiApp, oLegendBlock.Family);
                oLegendBlock.DeleteArrayedElements(_uiApp, oLegendBlock.Grouping);
                oLegendBlock.Quantity.Selected.Clear();

                //Пересоздадим
                AddBidLegendElements(dtElementCounts, oLegendBlock, oChoosedCategories, oDataGridView);
            }
        }

        /// <summary>
        ///  Добавляет Family(Index), Grouping, Quantity Legend Blocks
        /// </summary>
        /// <param name="dtElements"></param>
        /// <param name="oLegendBlock"></param>
        /// <param name="oChoosedCategories"></param>
        /// <param name="oDataGridView"></param>
        public void AddBidLegendElements(System.Data.DataTable dtElements, zaltezaBidLegendBlock oLegendBlock, zaltezaChoosedCategories oChoosedCategories, DataGridView oDataGridView)
        {
            // Rebuilds the header rows from the stored selections. The Family block's elements are
            // selected, measured and copied once per count column; then the Grouping block's
            // elements are selected and copied leftward once per grouping field. Each step reads
            // the current selection, so SelectSelected has to come before GetDirectiondistance and
            // ArrayWithoutAssociate.
            DataTable oSummbols = GetFamilySymbolsData();
            DataTable dtElementCountsFiltered = PrepareDataTableForArray(dtElements, ref oDataGridView);
            // ElementCountsFiltered and Symbols replace their earlier versions. The LevelsData
            // relation and constraint are dropped first so that the table can be removed.
            if (_dsData.Tables.Contains("ElementCountsFiltered"))
            {
                if (_dsData.Relations.Contains("LevelsData"))
                {
                    _dsData.Relations.Remove("LevelsData");
                }
                if (_dsData.Tables["ElementCountsFiltered"].Constraints.Contains("LevelsData"))
                {
                    _dsData.Tables["ElementCountsFiltered"].Constraints.Remove("LevelsData");
                }
                _dsData.Tables.Remove("ElementCountsFiltered");
            }
            _dsData.Tables.Add(dtElementCountsFiltered);

            if (_dsData.Tables.Contains("Symbols"))
            {
                _dsData.Tables.Remove("Symbols");
            }
            _dsData.Tables.Add(oSummbols);

            oLegendBlock.Family.SelectSelected(_uiApp.ActiveUIDocument);
            double arrayDistance = GetDirectiondistance("H");
            int groupingFieldCount = oChoosedCategories.GroupingFields.Count;
            var array = ArrayWithoutAssociate("H", arrayDistance, dtElementCountsFiltered.Columns.Count - groupingFieldCount);
            oLegendBlock.Family.AddArrayed(array);
            SetTextNoteFromDataTable(array.ToList(), ref dtElementCountsFiltered, groupingFieldCount);
            var arrayList = array.ToList();
            //make a new variable to store information elements
            var tempInfoData = _dsData.Tables["Elements"];
            SetLegendComponentsFromDataTable(arrayList, ref dtElementCountsFiltered, ref tempInfoData, groupingFieldCount);
            // The Grouping block's elements are selected only after the family columns are done,
            // because the grouping spacing and copies are taken from the selection at that point.
            oLegendBlock.Grouping.SelectSelected(_uiApp.ActiveUIDocument);
            double groupingDistance = GetDirectiondistance("H") * -1.0;
            var groupingArray = ArrayWithoutAssociate("H", groupingDistance, oChoosedCategories.GroupingFields.Count);
            oLegendBlock.Grouping.AddArrayed(groupingArray);
            oChoosedCategories.SetCaptions4GroupingFieldsField(oDataGridView);
            SetTextNoteFromGroupingFields(groupingArray.ToList(), oChoosedCategories);
        }
        #endregion

        #region LEGEND ELEMENTS GENERATION

        /// <summary>
        /// Проверка Legend Blocks
        /// </summary>
        /// <param name="libraryLocation"></param>
        /// <returns></returns>
        public bool CheckLegendElements(string libraryLocation)
        {
            // Looks for families whose names start with the two legend names and, when one or both
            // are missing, asks whether to load them. Yes loads each missing family from
            // libraryLocation, using the name plus .rfa. nRET_VAL counts the missing families, so
            // the question ends with one message when both are missing and another when only one
            // is. The result is always true.
            string questionText = "";
            int nRET_VAL = 0;

            //Check Legend Text family
            var legendTextFamilies = CollectorUtils.GetFamiliesByNameStart(_uiApp.ActiveUIDocument.Document, LegendFamilyNameShort);
            if (legendTextFamilies == null || legendTextFamilies.Count == 0)
            {
                nRET_VAL += 1;
                questionText += Localization.GetString("messgeNoGAP", (object[])new[] { LegendFamilyNameShort }) + "\r\n";
            }

            //Check Detail Item family;
            var detailItemsFamilies = CollectorUtils.GetFamiliesByNameStart(_uiApp.ActiveUIDocument.Document, LegendDetailItemName);
            if (detailItemsFamilies == null || detailItemsFamilies.Count == 0)
            {
                nRET_VAL += 1;
                questionText += Localization.GetString("messgeNoDIP", (object[])new[] { LegendDetailItemName }) + "\r\n";
            }

            if (!String.IsNullOrEmpty(questionText))
            {
                if (nRET_VAL == 2)
                {
                    questionText += "\r\n\r\n" + Localization.GetString("message101");
                }
                else
                {
                    questionText += "\r\n\r\n" + Localization.GetString("messageDoYouWantToLoadIt");
                }

                //Предложить подгрузить
                if (MessageBoxUtilities.ShowTextYesNoVB(questionText) == DialogResult.Yes)
                {
                    // Only the families found missing above are loaded.
                    if (legendTextFamilies == null || legendTextFamilies.Count == 0)
                    {
                        string FilePath = Path.Combine(libraryLocation, LegendFamilyNameShort + ".rfa");
                        LoadFamilyResult r = new LoadFamilyResult();
                        FamilyLoaderUtilities.LoadFamily(_uiApp, FilePath, true, ref r, ConfigAppDomain.GetComponentDisplayName());
                    }
                    if (detailItemsFamilies == null || detailItemsFamilies.Count == 0)
                    {
                        string FilePath = Path.Combine(libraryLocation, LegendDetailItemName + ".rfa");
                        LoadFamilyResult r = new LoadFamilyResult();
                        FamilyLoaderUtilities.LoadFamily(_uiApp, FilePath, true, ref r, ConfigAppDomain.GetComponentDisplayName());
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Массив элементов одного типа вдоль линии
        /// Без ассоциативности
        /// </summary>
        /// <param name="vectorDirection">Горизонтальное или вертикальное 'H' or 'V'</param>
        /// <param name="vectorLength">Отступ</param>
        /// <param name="count">Количество</param>
        /// <returns></returns>
        private List<Element> ArrayWithoutAssociate(String vectorDirection, double vectorLength, Int32 count)
        {
            // Copies the current selection along X for H, or along negative Y for V, with
            // vectorLength as the step, through
            // TransformationUtils.ArrayElementsWithoutAssociation, and returns its list. With
            // count 1 nothing is copied and the selected elements themselves are returned. A
            // direction other than H or V returns null.
            List<Element> result;
            List<Element> list = null;
            List<Element> oSelectedElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
            if (count == 1)
            {
                list = new List<Element>();
                foreach (Element current in oSelectedElements)
                {
                    list.Add(current);
                }
                result = list;
            }
            else
            {
                if (oSelectedElements != null)
                {
                    string vectorDirection2 = vectorDirection;
                    if (Operators.CompareString(vectorDirection2, "H", false) == 0)
                    {
                        list = TransformationUtils.ArrayElementsWithoutAssociation(_uiApp.ActiveUIDocument.ActiveView, oSelectedElements, count, new XYZ(vectorLength, 0.0, 0.0));
                    }
                    else if (Operators.CompareString(vectorDirection2, "V", false) == 0)
                    {
                        // Negating the length sends vertical copies downward, so table rows grow
                        // below the selection. For example, a spacing of 0.25 gives the vector (0,
                        // -0.25, 0).
                        list = TransformationUtils.ArrayElementsWithoutAssociation(_uiApp.ActiveUIDocument.ActiveView, oSelectedElements, count, new XYZ(0.0, vectorLength * -1.0, 0.0));
                    }
                }
                result = list;
            }

            return result;
        }
        #endregion
    }
}
