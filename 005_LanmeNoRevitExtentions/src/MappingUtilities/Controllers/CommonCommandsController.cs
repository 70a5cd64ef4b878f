/*
 * Extends the shared common-commands controller with default grouping fields and default parameter
 * columns for one parameter set. The defaults apply only when the base grouping file name contains
 * ParametersFileName. GetFilter writes default grouping only when no saved selection with fields
 * exists, and then saves it, so the defaults are written once. DefaultColumnsInitialization either
 * uses the supplied columns and saves them, or falls back to the base behaviour.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.MappingUtilities.Controllers
{
    /// <summary>
    /// Common Controller Override For Default Parameters
    /// </summary>
    public class CommonCommandsController : Modify2CommonCommandsCntroller
    {
        /// <summary>
        /// Both lists stay null with the parameterless constructor, and the overrides then act like
        /// the base class.
        /// </summary>
        List<ParameterInfo> _defaultParameterColumns;
        List<string> _defaulGroupingFields;
        /// <summary>
        /// Must be non-null whenever groupingFileName is non-empty, because string.Contains throws
        /// on a null argument.
        /// </summary>
        internal string ParametersFileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCommandsController"/> class.
        /// </summary>
        public CommonCommandsController(){}

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCommandsController"/> class.
        /// </summary>
        /// <param name="DefaultParameterColumns">The default parameter columns.</param>
        /// <param name="DefaulGroupingFields">The defaul grouping fields.</param>
        public CommonCommandsController(List<ParameterInfo> DefaultParameterColumns, List<String> DefaulGroupingFields)
        {
            this._defaultParameterColumns = DefaultParameterColumns;
            this._defaulGroupingFields = DefaulGroupingFields;
        }

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="filterSelected">The filter selected.</param>
        public override void GetFilter(out LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter filter, out LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected filterSelected)
        {
            // Decided before base.GetFilter runs, from a probe filter with the same serialization
            // name: true when nothing is saved or the saved selection has no fields.
            bool isDefault = false;
            var tempFilter = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter()
            {
                Fields = new System.Collections.Generic.List<LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field>(),
                Groups = new System.Collections.Generic.List<LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group>(),
                SerializationName = this.groupingFileName
            };
            var tempFilterSelected = tempFilter.DeserializeSelected();
            if (tempFilterSelected == null)
            {
                isDefault = true;
            }
            else
            {
                if (tempFilterSelected.Fields.Count == 0){isDefault = true;}
            }

            base.GetFilter(out filter, out filterSelected);

            // In the matching branch "Level" is dropped and the defaults are appended, so defaults
            // ["System","Size"] over a base selection ["Level"] give ["System","Size"]. In the
            // other branch "Level" is removed and added again, ending up last, and the "Common"
            // group is added.
            if (isDefault && _defaulGroupingFields != null && _defaulGroupingFields.Count > 0 && !string.IsNullOrWhiteSpace(this.ParametersFileName))
            {
                if (filterSelected.Fields.Contains("Level"))
                {
                    filterSelected.Fields.Remove("Level");
                }

                if (this.groupingFileName.Contains(this.ParametersFileName))
                {
                    foreach (var fld in this._defaulGroupingFields)
                    {
                        if (filterSelected.Fields.Contains(fld) == false)
                        {
                            filterSelected.Fields.Add(fld);
                        }
                    }
                }
                else
                {
                    if (filterSelected.Fields.Contains("Level") == false)
                    {
                        filterSelected.Fields.Add("Level");
                    }
                    if (filterSelected.Groups.Contains("Common") == false)
                    {
                        filterSelected.Groups.Add("Common");
                    }
                }

                // Saving makes the next call find a selection with fields, so isDefault is false
                // and the defaults are not applied again.
                filter.SerializeSelected(filterSelected);
            }
        }


        /// <summary>
        /// Defaults the columns initialization.
        /// </summary>
        public override  void DefaultColumnsInitialization()
        {            
            // With no grouping file, one not belonging to this parameter set, or a null or empty
            // default list, the base defaults apply.
            if (string.IsNullOrEmpty(this.groupingFileName) || !this.groupingFileName.Contains(this.ParametersFileName)
                || this._defaultParameterColumns == null || this._defaultParameterColumns.Count == 0)
            {
                base.DefaultColumnsInitialization();
                return;
            }


            // If saving fails, FormDefaultParameters already holds the defaults before the base
            // initialization also runs.
            try
            {
                this.FormDefaultParameters = this._defaultParameterColumns;
                LanmeNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this._defaultParameterColumns, this.selectedParametersFileName);
            }
            catch
            {
                base.DefaultColumnsInitialization();
            }
            
        }


    }
}
