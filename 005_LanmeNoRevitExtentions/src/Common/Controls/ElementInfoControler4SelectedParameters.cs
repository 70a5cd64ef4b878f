/*
 * Builds an element browser's grouping fields from a stored list of element parameters rather than
 * from a fixed catalogue. The GetFilter override first gets that list from GetSelectedParameters.
 * That method loads the stored list, or builds one from the constructor's defaults when none is
 * stored and saves it. One filter field is then created per parameter. The saved grouping is read
 * only when the parameter list came from storage, because a freshly built list also resets the
 * grouping to its defaults.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class ElementInfoControler4SelectedParameters : ElementInfoControler
    {
        // Внутренние переменные
        private List<LanmeNo.ElementExtentions.ParameterInfo> _listParameters;
        /// <summary>
        /// Built-in parameters used to build the first parameter list. When null, a fixed Category,
        /// Family, Type list is used instead.
        /// </summary>
        private BuiltInParameter[] _defaultParameters;
        /// <summary>
        /// Built-in parameters whose labels form the default grouping. When null, the default
        /// grouping is Category, Family, Type.
        /// </summary>
        private BuiltInParameter[] _defaultGrouping;
        /// <summary>
        /// Elements searched in order for the first one that carries every default parameter.
        /// </summary>
        private List<ElementInfoCS> _allElementsInfo;
        /// <summary>
        /// Used the same way as the element list, row by row, when no element list is given.
        /// </summary>
        private DataTable _dataTable;
        private String _elementColumnName;
        /// <summary>
        /// Storage name of the parameter list. DeleteFile removes only this one.
        /// </summary>
        public String ParametersFileName = "_ElementInfoControler4SelectedParameters_SelectedParameters.xml";
        /// <summary>
        /// Storage name of the grouping selection, passed to the filter as its SerializationName.
        /// </summary>
        public String FilterSerializationName = "_ElementInfoControler4SelectedParameters_Grouping.xml";

        public ElementInfoControler4SelectedParameters()
        {
        }
        /// <summary>
        /// The defaults are stored before Init runs, because Init calls GetFilter and
        /// GetSelectedParameters reads these fields.
        /// </summary>
        public ElementInfoControler4SelectedParameters(String ParametersFileName, String GroupingsFileName, BuiltInParameter[] defaultParameters, BuiltInParameter[] defaultGrouping, List<ElementInfoCS> allElements)
        {
            _defaultParameters = defaultParameters;
            _allElementsInfo = allElements;
            _defaultGrouping = defaultGrouping;
            Init(ParametersFileName, GroupingsFileName);
        }
        public ElementInfoControler4SelectedParameters(String ParametersFileName, String GroupingsFileName, BuiltInParameter[] defaultParameters, BuiltInParameter[] defaultGrouping, DataTable dataTable, String elementColumnName)
        {
            _defaultParameters = defaultParameters;
            _dataTable = dataTable;
            _elementColumnName = elementColumnName;
            _defaultGrouping = defaultGrouping;
            Init(ParametersFileName, GroupingsFileName);
        }
        public ElementInfoControler4SelectedParameters(String ParametersFileName, String GroupingsFileName)
        {
            Init(ParametersFileName, GroupingsFileName);
        }
        /// <summary>
        /// Overwrites both names with the arguments, including null ones. It then runs GetFilter
        /// once so that a parameter list and a grouping selection are in storage before use; the
        /// outputs are discarded.
        /// </summary>
        void Init(String ParametersFileName, String GroupingsFileName)
        {
            this.ParametersFileName = ParametersFileName;
            this.FilterSerializationName = GroupingsFileName;
            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter filter = null;
            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected filterSelected = null;
            GetFilter(out filter, out filterSelected);
        }
        /// <summary>
        /// Behaves like the override below but also returns the parameter list that the call
        /// produced.
        /// </summary>
        public void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected, out List<LanmeNo.ElementExtentions.ParameterInfo> listParameters)
        {
            this.GetFilter(out filter, out filterSelected);
            listParameters = this._listParameters;
        }
        /// <summary>
        /// filterSelected is passed into GetSelectedParameters. It comes back non-null only when
        /// that call rebuilt the parameter list and wrote a default grouping.
        /// </summary>
        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {

            filter = new ElementFilter();
            filter.Fields = new List<Field>();
            filter.SerializationName = FilterSerializationName;
            filterSelected = null;

            this._listParameters = this.GetSelectedParameters(ref filter, ref filterSelected);

            foreach (ParameterInfo parinfo in this._listParameters)
            {
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field field = new Field();
                field.Name = parinfo.Name;
                field.mlCode = parinfo.mlCode;
                filter.Fields.Add(field);
            }

            // The parameter list came from storage, so the saved grouping is used. If no grouping
            // is saved, the default is built and written.
            if (filterSelected == null)
            {
                filterSelected = filter.DeserializeSelected();
                if (filterSelected == null)
                {
                    SetDefaultFilterSelected(ref filter, ref filterSelected);
                }
            }

        }
        /// <summary>
        /// Stores groupingFields as the selected fields of a controller made with the parameterless
        /// constructor, so the default storage names are used and no default parameters are set.
        /// Its GetFilter call can create the Category, Family, Type parameter list if none is
        /// stored. The caller's list object itself becomes the Fields value.
        /// </summary>
        public static void SerializeSelected(List<String> groupingFields)
        {
            ElementInfoControler4SelectedParameters _elementInfoControler = new ElementInfoControler4SelectedParameters();
            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter _elementFilter = null;
            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected _elementFilterSelected = null;
            _elementInfoControler.GetFilter(out _elementFilter, out _elementFilterSelected);
            if (_elementFilterSelected == null)
            {
                _elementFilterSelected = new ElementFilterSelected();
            }
            _elementFilterSelected.Fields = groupingFields;
            _elementFilter.SerializeSelected(_elementFilterSelected);
        }
        /// <summary>
        /// After this, the next GetFilter rebuilds the parameter list from the defaults and also
        /// resets the grouping to its defaults.
        /// </summary>
        public void DeleteFile()
        {
            AppDomainUtils.ApplicationData.DeleteFile(ParametersFileName);
        }
        List<LanmeNo.ElementExtentions.ParameterInfo> GetSelectedParameters(ref ElementFilter filter, ref ElementFilterSelected filterSelected)
        {
            // A stored list that is empty is treated like a missing one and rebuilt.
            List<ParameterInfo> listParameters = (List<ParameterInfo>)AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), ParametersFileName);
            if (listParameters != null && listParameters.Count > 0)
            {
                return listParameters;
            }
            listParameters = new List<ParameterInfo>();
            if (this._defaultParameters == null)
            {
                listParameters.Add(new ParameterInfo("Category", StorageType.String, "globalCaptionCategory"));
                listParameters.Add(new ParameterInfo("Family", StorageType.String, "globalCaptionFamily"));
                listParameters.Add(ParameterInfo.GetTypeParameterInfo());
            }
            else if (this._allElementsInfo != null)
            {

                // Example: with defaults [A, B], an element that has only A gives one found
                // parameter and is skipped. The next element that has both supplies two
                // ParameterInfo entries, and the loop stops. If no element has them all, the list
                // stays empty.
                foreach (ElementInfoCS elinfo in this._allElementsInfo)
                {
                    try
                    {
                        List<Parameter> listParameter = new List<Parameter>();
                        foreach (BuiltInParameter defaultParameter in this._defaultParameters)
                        {
                            Parameter parametr = ParameterUtilsAc.GetParameter(elinfo.Element, defaultParameter);
                            if (parametr != null)
                            {
                                listParameter.Add(parametr);
                            }
                        }

                        // Count() on the array equals its Length, so an element that lacks any
                        // single default parameter is skipped. An exception for one element is
                        // swallowed and the search moves on.
                        if (listParameter.Count == this._defaultParameters.Count())
                        {
                            foreach (Parameter parametr in listParameter)
                                listParameters.Add(new ParameterInfo(parametr, true));
                            break;
                        }


                    }
                    catch
                    {
                    }
                }
            }
            else if (this._dataTable != null && this._elementColumnName != null)
            {
                foreach (DataRow rowData in this._dataTable.Rows)
                {
                    try
                    {
                        // The cell in the named column must hold an Element; the as-cast turns any
                        // other value into null.
                        Element elinfo = rowData[this._elementColumnName] as Element;
                        List<Parameter> listParameter = new List<Parameter>();
                        foreach (BuiltInParameter defaultParameter in this._defaultParameters)
                        {
                            Parameter parametr = ParameterUtilsAc.GetParameter(elinfo, defaultParameter);
                            if (parametr != null)
                            {
                                listParameter.Add(parametr);
                            }
                        }

                        if (listParameter.Count == this._defaultParameters.Count())
                        {
                            foreach (Parameter parametr in listParameter)
                                listParameters.Add(new ParameterInfo(parametr, true));
                            break;
                        }


                    }
                    catch
                    {
                    }
                }

            }
            // The list is saved even when empty, but an empty saved list is rebuilt on the next
            // load. The grouping is always reset to its defaults here.
            this.SaveSelectedParameters(listParameters);
            this.SetDefaultFilterSelected(ref filter, ref filterSelected);

            return listParameters;
        }
        void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, ParametersFileName);
        }
        /// <summary>
        /// Replaces filterSelected with a new selection and writes it under the filter's
        /// SerializationName, overwriting any saved grouping.
        /// </summary>
        void SetDefaultFilterSelected(ref ElementFilter filter, ref ElementFilterSelected filterSelected)
        {
            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            if (this._defaultGrouping == null)
            {
                filterSelected.Fields.Add("Category");
                filterSelected.Fields.Add("Family");
                filterSelected.Fields.Add("Type");
            }
            else
            {
                foreach (BuiltInParameter groupForSetDefault in this._defaultGrouping)
                {
                    // LabelUtils.GetLabelFor returns Revit's display label for the built-in
                    // parameter, so the stored field names depend on the Revit UI language.
                    String field = LabelUtils.GetLabelFor(groupForSetDefault);
                    filterSelected.Fields.Add(field);
                }
            }
            filter.SerializeSelected(filterSelected);

        }
    }
}
