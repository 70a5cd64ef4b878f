using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.Comparers;


using LanmeNo.Geometry;
using LanmeNo.Common;
using LanmeNo.MepUtils;

using LanmeNo.Revit.Extentions.BID;
using LanmeNo.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using LanmeNo.Revit.Extentions.Migrate2013.Schedules;
using LanmeNo.Revit.Extentions.Utilities;

using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    ///     Class that handles all together element collection, data table creation, filling etc. and that provides
    ///     prepared data for form and data export (to excel etc.)
    /// </summary>
    public class BidDataHolder
    {
        /// <summary>
        ///     True if we need to override building table using selection and extracting all parameters
        /// </summary>
        public bool BuildTableUsingSelectedParameters = true;

        /// <summary>
        ///     True if we need to add to table aditional columns like IfcGroup and ElementIdParamForBIDGroupCostumization
        /// </summary>
        public bool AddBidGoupingParameters = true;

        /// <summary>
        ///     List of columns to hide (some parameters that are added just for element identification)
        /// </summary>
        private List<string> _hiddenColumns = new List<string>();

        /// <summary>
        ///     List of columns (parameters) to to make visible
        /// </summary>
        private List<string> _additionalVisibleColumns = new List<string>();

        /// <summary>
        ///     List of columns (parameters) to show as readonly
        /// </summary>
        private List<string> _readOnlyColumnsColumns = new List<string>();

        /// <summary>
        ///     Data table holder
        /// </summary>
        private DataTable _dt;

        /// <summary>
        ///     Summary for DataTable
        ///     Important: Data table holder
        /// </summary>
        public DataTable DT
        {
            get => _dt;
            set => _dt = value;
        }

        /// <summary>
        ///     List of columns to hide (some parameters that are added just for element identification)
        /// </summary>
        public List<string> HiddenColumns
        {
            get => _hiddenColumns;
            set => _hiddenColumns = value;
        }

        /// <summary>
        ///     List of columns (parameters) to to make visible
        /// </summary>
        public List<string> AdditionalVisibleColumns
        {
            get => _additionalVisibleColumns;
            set => _additionalVisibleColumns = value;
        }

        /// <summary>
        ///     List of columns (parameters) to to make readonly
        /// </summary>
        public List<string> ReadOnlyColumnsColumns
        {
            get => _readOnlyColumnsColumns;
            set => _readOnlyColumnsColumns = value;
        }

        /// <summary>
        ///     Additional special columns for the table
        /// </summary>
        public List<DataColumn> AdditionalSpecialColumns { get; set; }

        /// <summary>
        ///     Any rternal data processor extension
        /// </summary>
        public Action<ElementInfoCS> CollectAdditionalInfoForElement;

        /// <summary>
        ///     Any rternal data processor extension
        /// </summary>
        public Action<DataTable, Document> AddAdditionalDataForTable;

        /// <summary>
        ///     Any rternal data processor extension
        /// </summary>
        public Action<List<ParameterInfo>> CollectedParametersFiltering;


        /// <summary>
        ///     Schedule color control tool
        /// </summary>
        public SchedulableFieldColorController ScheduleColorController;

        /// <summary>
        ///     Indicates whether to work only with selected elements or work with relevant categories
        /// </summary>
        public bool WorkOnlyWithSelectedElements { get; set; }

        /// <summary>
        ///     Indicates whether we allow more than one categories to be chosen
        /// </summary>
        public bool CategoryMultiSelect = true;


        public Dictionary<string, List<string>> FormDefaultGrouping { get; set; }

        /// <summary>
        ///     List of parameters that shows up by default in the form
        /// </summary>
        public List<ParameterInfo> FormDefaultParameters
        {
            get => _formDefaultParameters;
            set => _formDefaultParameters = value;
        }

        /// <summary>
        ///     Function by which to filter collected and extracted data
        /// </summary>
        public Func<Element, bool> FilterElementFunction { get; set; }

        /// <summary>
        ///     Function by which to filter data for delete function
        /// </summary>
        public Func<ElementSet, ElementSet> FilterElementsForDelete { get; set; }

        public LanmeNo.ElementExtentions.DocumentContainer DocumentHolder { get; set; }

        /// <summary>
        ///     List of element categorie(s) for which to extract BIM data
        /// </summary>
        public List<Autodesk.Revit.DB.Category> _categories = new List<Autodesk.Revit.DB.Category>();

        /// <summary>
        ///     List of predefined category ids
        /// </summary>
        public HashSet<long> PredefinedCategories { get; set; }

        public List<Autodesk.Revit.DB.Category> Categories
        {
            get
            {
                if (_categories == null)
                {
                    _categories = new List<Autodesk.Revit.DB.Category>();
                }

                return _categories;
            }
            set => _categories = value;
        }

        public List<long> CategoriesId
        {
            get
            {
                try
                {
                    if (_categories != null && _categories.Count > 0)
                    {
                        var retL = new List<long>();
                        _categories.ForEach(x => { retL.Add(x.Id.IntOrLong()); });
                        return retL;
                    }
                }

                catch
                {
                }

                return new List<long>();
            }
        }

        public bool CategoriesAreSet()
        {
            if (Categories == null || (Categories != null && Categories.Count == 0))
            {
                return false;
            }

            return true;
        }


        public bool PredefinedCategoriesAreSet()
        {
            if (PredefinedCategories == null || (PredefinedCategories != null && PredefinedCategories.Count == 0))
            {
                return false;
            }

            return true;
        }

        public bool PredefinedCategoryIsSetToOne()
        {
            if (PredefinedCategories == null || PredefinedCategories.Count != 1)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        ///     Collection of elements from a model
        /// </summary>
        private List<ElementInfoCS> _allElements = new List<ElementInfoCS>();

        /// <summary>
        ///     Collection of elements from a model
        /// </summary>
        public List<ElementInfoCS> AllElements
        {
            get
            {
                if (_allElements == null)
                {
                    _allElements = new List<ElementInfoCS>();
                }

                return _allElements;
            }
            set => _allElements = value;
        }

        /// <summary>
        ///     Collection of elements from a model as revit elements
        /// </summary>
        public List<Element> AllElementsAsElements
        {
            get
            {
                if (_allElements != null && _allElements.Count > 0)
                {
                    return _allElements.Where(eI => eI.Element != null).Select(eI => eI.Element).ToList();
                }

                return null;
            }
        }

        /// <summary>
        ///     Collection of selected elements
        /// </summary>
        private List<ElementInfoCS> _selectedElements = new List<ElementInfoCS>();

        /// <summary>
        ///     Collection of selected elements
        /// </summary>
        public List<ElementInfoCS> SelectedElements
        {
            get => _selectedElements;
            set => _selectedElements = value;
        }

        /// <summary>
        ///     Additional data set by controling form
        /// </summary>
        public object AdditionalData { get; set; }

        /// <summary>
        ///     List of BIDs predefined parameters that has to be added to the elements when they are selected from a model
        /// </summary>
        private List<ParameterInfo> _bidDataPredefinedParameters;

        /// <summary>
        ///     List of BIDs predefined parameters that has to be added to the elements when they are selected from a model
        /// </summary>
        public List<ParameterInfo> BidDataPredefinedParameters { get => _bidDataPredefinedParameters; set => _bidDataPredefinedParameters = value; }

        /// <summary>
        ///     Default parameters set by control's user (for this to work override BuildTableUsingSelectedParameters)
        /// </summary>
        private List<ParameterInfo> _formDefaultParameters;

        /// <summary>
        ///     Collection of all parameters collected from selected elements
        /// </summary>
        private List<ParameterInfo> _allParameters = new List<ParameterInfo>();

        /// <summary>
        ///     Collection of all parameters collected from selected elements
        /// </summary>
        public List<ParameterInfo> AllParameters
        {
            get => _allParameters;
            set => _allParameters = value;
        }

        /// <summary>
        ///     Collecton of commont parameters data
        /// </summary>
        private List<ParameterInfo> _commonParameters = new List<ParameterInfo>();

        /// <summary>
        ///     Collecton of commont parameters data
        /// </summary>
        public List<ParameterInfo> CommonParameters
        {
            get
            {
                if (_commonParameters == null)
                {
                    _commonParameters = new List<ParameterInfo>();
                }

                return _commonParameters;
            }
            set => _commonParameters = value;
        }

        /// <summary>
        ///     Collection of parameters the user selected
        /// </summary>
        private List<ParameterInfo> _selectedParameters = new List<ParameterInfo>();

        /// <summary>
        ///     Collection of parameters the user selected
        /// </summary>
        public List<ParameterInfo> SelectedParameters
        {
            get
            {
                if (_selectedParameters == null)
                {
                    _selectedParameters = new List<ParameterInfo>();
                }

                return _selectedParameters;
            }
            set => _selectedParameters = value;
        }


        public List<string> GetBidDataCategoryNames()
        {
            return Categories.Select(x => x.Name).OrderBy(x => x).ToList();
        }

        /// <summary>
        ///     Method for data extraction (collecting from the active model)
        /// </summary>
        public LanmeNo.Global.ElementsExtractResult ExtractDataFromModel(bool AddUserGroups = false)
        {
            if (ProgressUtilities.IsShown())
            {
                ProgressUtilities.SetStatusByMLCode("messageCollectingBimDataFromModel");
            }

            if (ProgressUtilities.IsShown())
            {
                ProgressUtilities.SetComment(Localization.GetString("messageCollectingBimDataFromSelection"), isCodeStringKey: false);
            }

            ExtractElementsFromSelectionAndGetInitialCategories();


            if (CategoriesAreSet() && PredefinedCategoriesAreSet())
            {
                CheckSetCategoriesWithPredefinedCategories();
            }

            if (ProgressUtilities.IsShown())
            {
                ProgressUtilities.SetStatusByMLCode("messageCollectingBimDataFromModel");
            }

            if (!WorkOnlyWithSelectedElements && !ExtractElementsFromModelByCategoriesOrPromtToChoseCategory(AddUserGroups))
            {
                return LanmeNo.Global.ElementsExtractResult.Canceled;
            }

            if (AllElements == null || (AllElements != null && AllElements.Count == 0))
            {
                return LanmeNo.Global.ElementsExtractResult.NoElements;
            }

            return LanmeNo.Global.ElementsExtractResult.OK;
        }

        /// <summary>
        ///     Check if  we have some predefined settings for categories and elements are extracted for some then remove
        /// </summary>
        public void CheckSetCategoriesWithPredefinedCategories()
        {
            if (PredefinedCategories == null || (PredefinedCategories != null && PredefinedCategories.Count == 0))
            {
                return;
            }

            foreach (var c in Categories)
            {
                var foundCat = false;
                foreach (var prCat in PredefinedCategories)
                {
                    if (prCat == c.Id.IntOrLong())
                    {
                        foundCat = true;
                        break;
                    }
                }

                if (!foundCat)
                {
                    ClearOutCategoriesAndElementCollections();
                }
            }
        }

        public void ClearOutCategoriesAndElementCollections()
        {
            Categories = new List<Autodesk.Revit.DB.Category>();
            SelectedElements = new List<ElementInfoCS>();
            AllElements = new List<ElementInfoCS>();
        }

        public void ClearOutParametersCollections()
        {
            SelectedParameters.Clear();
            AllParameters.Clear();
            HiddenColumns.Clear();
            CommonParameters.Clear();
        }


        /// <summary>
        ///     Extract all elements and get all categories from selection
        /// </summary>
        public void ExtractElementsFromSelectionAndGetInitialCategories()
        {
            List<Element> elementList = null;
            if (!PredefinedCategoriesAreSet())
            {
                elementList = SelectionUtils.GetElementsFromSelection(DocumentHolder.ActiveUiDocument);
            }

            else
            {
                elementList = SelectionUtils.GetElementsFromSelection(DocumentHolder.ActiveUiDocument, PredefinedCategories.ToList());
            }

            if (elementList != null && elementList.Count > 0)
            {
                if (ProgressUtilities.IsShown())
                {
                    ProgressUtilities.SetStatus(Localization.GetString("messageCollectingBimDataFromSelection"));
                }


                SelectedElements = ElementInfoCS.ConvertElementsToElementInfoCSList(DocumentHolder.CurrentProjectDocument, elementList, true, FilterElementFunction, CollectAdditionalInfoForElement);
                if (SelectedElements != null && SelectedElements.Count > 0)
                {
                    AllElements.AddRange(SelectedElements);

                    Categories = SelectedElements.Where(elementInfoCS => elementInfoCS.Element != null && elementInfoCS.Element.Category != null && elementInfoCS.Element.Category.Id != ElementId.InvalidElementId).Select(elementInfoCS => elementInfoCS.Element.Category).Distinct(new CategoryComparision()).ToList();
                }

                elementList.Clear();
                elementList = null;
            }
            else
            {
                if (ProgressUtilities.IsShown())
                {
                    ProgressUtilities.SetComment(Localization.GetString("messageSelectionIsEmpty"), isCodeStringKey: false);
                }
            }
        }


        public List<ElementInfoCS> ConvertElementsToElementInfo(List<Element> elements)
        {
            

            return ElementInfoCS.ConvertElementsToElementInfoCSList(DocumentHolder.CurrentProjectDocument, elements, true, FilterElementFunction, CollectAdditionalInfoForElement, false);
        }


        /// <summary>
        ///     Extract all element by category. If user selects elements beforehand, then proceeds with filling data table for
        ///     those elemets, otherwase asks for categories and fills for all elements.
        /// </summary>
        public bool ExtractElementsFromModelByCategoriesOrPromtToChoseCategory(bool AddUserGroups = false)
        {
            if (ProgressUtilities.IsShown())
            {
                ProgressUtilities.SetComment(Localization.GetString("messageAnalyzingAvailableBIMModelCategories"), isCodeStringKey: false);
            }


            var gotSomeCategories = false;

            if (!CategoriesAreSet())
            {
                if (PredefinedCategoryIsSetToOne())
                {
                    Categories = new List<Autodesk.Revit.DB.Category> { CategoryUtils.GetCategory(DocumentHolder.CurrentProjectDocument, (BuiltInCategory)PredefinedCategories.FirstOrDefault()) };
                    gotSomeCategories = true;
                }
                else
                {
                    var modifyCategories = new ModifyElementsCategories(DocumentHolder);
                    modifyCategories.CategoryIds = PredefinedCategories;
                    modifyCategories.MultiSelect = CategoryMultiSelect;
                    gotSomeCategories = modifyCategories.PromptSelectCategoryWithCategoryGroupingTabs();
                    Categories = modifyCategories.SelectedCategories;
                }
            }


            if (Categories != null && Categories.Count > 0)
            {
                List<ElementId> ids = null;
                if (SelectedElements != null && SelectedElements.Count > 0)
                {
                    ids = SelectedElements.Select(x => x.Element.Id).ToList();
                }

                if (!ProgressUtilities.IsShown())
                {
                    ProgressUtilities.Show();
                    ProgressUtilities.SetComment(Localization.GetString("messageAnalyzingAvailableBIMModelCategories"), isCodeStringKey: false);
                }

                var elI = ExtractElemenentByCategories(Categories, ids);
                if (elI != null && elI.Count > 0)
                {
                    AllElements.AddRange(elI);
                }

                gotSomeCategories = true;
                elI.Clear();
                elI = null;
            }


            return gotSomeCategories;
        }

        /// <summary>
        ///     Extrect elements from report for categories
        /// </summary>
        /// <param name="categories">List of categories for which to report
        /// </param>
        /// <param name="excludingElementsId">
        ///     List of element ids not to include in report. This is used to collect just elements for
        ///     these categories that are not selected already by user.
        /// </param>
        public List<ElementInfoCS> ExtractElemenentByCategories(List<Autodesk.Revit.DB.Category> categories, List<ElementId> excludingElementsId = null)
        {
            var retElementInfoCS = new List<ElementInfoCS>();
            if (categories != null && categories.Count > 0)
            {
                try
                {
                    foreach (var doc in DocumentHolder.AllDocuments)
                    {
                        foreach (var cat in categories)
                        {
                            if (ProgressUtilities.IsShown())
                            {
                                ProgressUtilities.SetStatus(string.Format(Localization.GetString("messageCollectingBimElementsForCategory"), cat.Name));
                            }


                            List<Element> elements = null;
                            if (excludingElementsId != null && excludingElementsId.Count > 0)
                            {
                                if (DocumentHolder.DocumentIsCurrentDocument(doc))
                                {
                                    //if main document, we exclude elements
                                    elements = CollectorUtils.GetElementsOfCategory(doc, cat, excludingElementsId);
                                }
                                else
                                {
                                    //if not main, we do not exclude elements
                                    elements = CollectorUtils.GetElementsOfCategory(doc, cat);
                                }
                            }
                            else
                            {
                                //if excludingElementsId are null or count==0, we do not exclude elements
                                elements = CollectorUtils.GetElementsOfCategory(doc, cat);
                            }

                            if (elements != null && elements.Count > 0)
                            {
                                var elementInfoCSs = ElementInfoCS.ConvertElementsToElementInfoCSList(DocumentHolder.CurrentProjectDocument, elements, true, FilterElementFunction, CollectAdditionalInfoForElement);
                                if (elementInfoCSs != null && elementInfoCSs.Count > 0)
                                {
                                    retElementInfoCS.AddRange(elementInfoCSs);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }

            return retElementInfoCS;
        }


        /// <summary>
        ///     This methot builds datatable with selected elements and selected parameters. Do not accept any parameters (already
        ///     selected at the Revit level).
        /// </summary>
        public void BuildTable(bool differentiateLinkedElements = false, bool showProgress = false)
        {
            if (BuildTableUsingSelectedParameters)
            {
                _dt = this.BuildTable(AllElements, differentiateLinkedElements, showProgress);
            }
        }

        public DataTable BuildTable(List<ElementInfoCS> elements, bool differentiateLinkedElements = false, bool showProgress = false)
        {
            DataTable dt = null;

            try
            {
                var tableBuilder = new TableBuilder(showProgress);
                tableBuilder.AddBidGoupingParameters = AddBidGoupingParameters;
                if (BuildTableUsingSelectedParameters)
                {
                    dt = tableBuilder.BuildTableBySelectedParametersWithAllParametersExtraction(elements, SelectedParameters, ref _allParameters, ref _commonParameters, DocumentHolder, ref _hiddenColumns, differentiateLinkedElements);
                }

                if (CollectedParametersFiltering != null)
                {
                    CollectedParametersFiltering(SelectedParameters);
                    CollectedParametersFiltering(_allParameters);
                    CollectedParametersFiltering(_commonParameters);
                }

                if (AddAdditionalDataForTable != null && dt != null)
                {
                    AddAdditionalDataForTable(dt, DocumentHolder.CurrentProjectDocument);
                }
            }
            catch
            {
                throw;
            }


            return dt;
        }


        public void AddMissingValues()
        {
            if (BuildTableUsingSelectedParameters)
            {
                TableBuilder.AddMissingValues(SelectedParameters, ref _dt);
            }
        }


        public List<Element> GetAllElementsAsElementsForCategory(long catId)
        {
            var retList = new List<Element>();

            try
            {
                foreach (var el in _allElements)
                {
                    if (el != null && el.Element != null)
                    {
                        try
                        {
                            var elId = el.Element.Id;
                            if (el.Element.Category != null && el.Element.Category.Id.IntOrLong() == catId)
                            {
                                retList.Add(el.Element);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                retList = new List<Element>();
            }

            return retList;
        }

        internal List<Element> GetAllCurtainWallsElements()
        {
            var retList = new List<Element>();
            try
            {
                foreach (var el in _allElements)
                {
                    if (el != null && el.Element is Panel)
                    {
                        var cp = el.Element as Panel;
                    }
                }
            }
            catch
            {
                retList = new List<Element>();
            }

            return retList;
        }


        /// <summary>
        ///     Try to add input paramInfo to table
        ///     This operation can be accepted if there is not parameeter with same name in the _selectedParameters istOne of the
        ///     parameter is not null
        /// </summary>
        public bool AddToSelectedParameters(ParameterInfo pI)
        {
            if (pI != null && SelectedParameters != null)
            {
                if (!SelectedParameters.Any(x => x.Name == pI.Name))
                {
                    SelectedParameters.Add(pI);
                    return true;
                }
            }

            return false;
        }


        public ParameterInfo AddToAllParametersIfNeeded(string parameterName, List<Element> elements)
        {
            ParameterInfo retPi = null;

            if (!AllParameters.Any(x => x.Name == parameterName))
            {
                if (elements.Count != 0)
                {
                    foreach (var element in elements)
                    {
                        var instance = false;
                        var p = ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName, ref instance);
                        if (p != null)
                        {
                            retPi = new ParameterInfo(p, !instance);
                            AllParameters.Add(retPi);
                            break;
                        }
                    }
                }
            }
            else
            {
                retPi = _allParameters.Where(pITmp => pITmp.Name == parameterName).FirstOrDefault();
            }

            return retPi;
        }

        /// <summary>
        ///     If don't already contain then add to allparameters
        /// </summary>
        public void AddToAllParametersIfNeeded(ParameterInfo pi)
        {
            if (!AllParameters.Any(x => x.Name == pi.Name))
            {
                AllParameters.Add(pi);
                ExtractSchedulableFields();
            }
        }

        /// <summary>
        ///     This method extract usable fields from all categories loaded and makes it possible to user to use color
        ///     scheduling. This action may take some time but yet after this step user will be able to use color scheduling
        /// </summary>
        public void ExtractSchedulableFields()
        {
            if (ScheduleColorController != null && Categories != null)
            {
                ScheduleColorController.ExtractSchedulableFields(DocumentHolder.CurrentProjectDocument, Categories);
            }
        }

        #region Refill Values

        /// <summary>
        ///     Method for refilling values in the selected datatable
        /// </summary>
        public void RefillValues(List<Element> proceedElements, List<string> proceedParameterNames)
        {
            try
            {
                if (proceedElements != null && proceedElements.Count > 0 && proceedParameterNames != null && proceedElements.Count > 0)
                {
                    TableBuilder.RefillValues(proceedElements, proceedParameterNames, ref _dt);
                }
            }
            catch
            {
            }
        }

        public void RefillAllElementsValues(List<string> proceedParameterNames)
        {
            try
            {
                TableBuilder.RefillAllElementsValues(proceedParameterNames, ref _dt);
            }
            catch
            {
            }
        }

        public void RefillElementInfosValues(List<Element> proceedElements)
        {
            try
            {
                TableBuilder.RefillElementInfoCSValues(proceedElements, ref _dt);
            }
            catch
            {
            }
        }

        public void RefillElementInfosAndSelectedParametersValues(List<Element> proceedElements, DataTable dt = null)
        {
            try
            {
                if (dt == null)
                {
                    TableBuilder.RefillElementInfosAndSelectedParametersValues(proceedElements, ref _dt);
                }
                else
                {
                    TableBuilder.RefillElementInfosAndSelectedParametersValues(proceedElements, ref dt);
                }
            }
            catch
            {
            }
        }


        public void RefillAllElementInfosAndSelectedParametersValues()
        {
            try
            {
                TableBuilder.RefillAllElementInfosAndSelectedParametersValues(ref _dt);
            }
            catch
            {
            }
        }

        public void RefillAllElementInfosAndSelectedParametersValuesWithAdditionalData()
        {
            try
            {
                TableBuilder.RefillAllElementInfosAndSelectedParametersValuesWithAdditionalData(ref _dt);
            }
            catch
            {
            }
        }
        #endregion

        #region _Maintanance

        internal void CheckTableForRemovedItems(DataTable dt = null)
        {
            try
            {
                if (dt == null)
                {
                    TableBuilder.CheckTableForRemovedItems(ref _dt);
                }
                else
                {
                    TableBuilder.CheckTableForRemovedItems(ref dt);
                }
            }
            catch
            {
            }
        }


        internal void RemoveItemsFromDataTable(List<long> elementIdsForRemove)
        {
            try
            {
                TableBuilder.RemoveItemsFromDataTable(ref _dt, elementIdsForRemove);
            }
            catch
            {
            }
        }

        #endregion

        public bool Check(Element element)
        {
            try
            {
                if (element == null)
                {
                    return false;
                }

                if (element is ElementType)
                {
                    return false;
                }

                if (element.Category == null)
                {
                    return false;
                }

                if (element.Category.Id == ElementId.InvalidElementId)
                {
                    return false;
                }

                if (!this.CategoriesId.Contains(element.Category.Id.IntOrLong()))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
            }

            return false;
        }
    }
}
