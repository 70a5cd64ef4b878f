/*
 * Builds the symbol browser's table by running the base builder and then appending two string
 * columns, host type and insert rule, which start empty and are filled per row by the browser's
 * SetRowData.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory
{
    using System.Collections.Generic;
    using System.Data;
    using Autodesk.Revit.DB;
    using LanmeNo.ElementExtentions;

    using LanmeNo.Revit.Extentions.Common;
    using LanmeNo.Revit.Extentions.Common.Controls;

    using LanmeNo.Revit.Extentions.Common.Interfaces;
    using LanmeNo.Utilities.Extensions;

    public class ElementsToDataTable4Symbols : ElementsToDataTable
    {

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="showProgressBar"></param>
        public ElementsToDataTable4Symbols(bool showProgressBar)
            : base(showProgressBar)
        {
        }

        public override DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters,
            List<Document> allDocuments, bool addBidGouping, bool temp, ref Dictionary<string, ParameterInfo> groupingFields)
        {
            DataTable dataTable = base.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, addBidGouping, temp, ref groupingFields);
            // DataColumnCollection.Add throws DuplicateNameException if the base table already has
            // a column of this name.
            dataTable.Columns.Add(FamilySymbolController.HostType_ParameterName);
            dataTable.Columns.Add(FamilySymbolController.InsertRule_ParameterName);
            return (dataTable);
        }
    }
}
