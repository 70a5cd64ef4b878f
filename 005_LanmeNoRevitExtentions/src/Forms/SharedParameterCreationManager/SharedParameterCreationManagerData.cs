/*
 * The constructor opens one shared parameter file by pointing the application's shared-parameter
 * setting at it. It collects the file's external definitions, optionally filtered by data type,
 * and usually restores the setting. ToDataTable then turns the collected definitions into one row
 * each. Some columns hold the Revit objects themselves, and the units shown come from the active
 * document's format options. goodFormat tells callers whether the read succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Forms.SharedParameterCreationManager
{
    /// <summary>
    /// The definitions of one shared parameter file, read through the application, as the rows of
    /// the creation manager's table: one row a definition (of the filtered data types, when a
    /// filter is given), with its file, group, name, type and the definition itself.
    /// </summary>
    public class SharedParameterCreationManagerData
    {
        /// <summary>
        /// This is true only after the file opened and every group was read. It stays false when
        /// OpenSharedParameterFile returns null or any step throws.
        /// </summary>
        public bool goodFormat;

        private readonly UIApplication _uiApp;
        private readonly string _path;
        /// <summary>
        /// This flag is used only to decide whether the units and value columns are added.
        /// </summary>
        private readonly bool _returnOnlySelectedRows;
        /// <summary>
        /// Definitions are kept in file group order, then in each group's own order.
        /// </summary>
        private readonly List<ExternalDefinition> _definitions = new List<ExternalDefinition>();

        /// <summary>
        /// Reads the file; unless setAsApplicationSharedParametersFile, the application's shared
        /// parameter file is set back to the one it had.
        /// </summary>
        public SharedParameterCreationManagerData(UIApplication uiApp, string path, bool returnOnlySelectedRows, List<ForgeTypeId> parameterTypesFilter, bool setAsApplicationSharedParametersFile)
        {
            _uiApp = uiApp;
            _path = path;
            _returnOnlySelectedRows = returnOnlySelectedRows;
            // The old setting is saved first, because OpenSharedParameterFile reads whichever file
            // the application currently names.
            string previous = uiApp.Application.SharedParametersFilename;
            try
            {
                uiApp.Application.SharedParametersFilename = path;
                DefinitionFile file = uiApp.Application.OpenSharedParameterFile();
                if (file != null)
                {
                    foreach (DefinitionGroup group in file.Groups)
                    {
                        // A null or empty filter keeps every definition. With a filter of only the
                        // length spec, a text definition is dropped.
                        _definitions.AddRange(group.Definitions.OfType<ExternalDefinition>()
                            .Where(d => parameterTypesFilter == null || parameterTypesFilter.Count == 0 || parameterTypesFilter.Contains(d.GetDataType())));
                    }
                    goodFormat = true;
                }
            }
            catch
            {
                // Definitions read before an exception stay in the list, even though goodFormat
                // turns false.
                goodFormat = false;
            }
            finally
            {
                // The restore runs in finally, so it also happens after an exception.
                if (!setAsApplicationSharedParametersFile)
                {
                    uiApp.Application.SharedParametersFilename = previous;
                }
            }
        }

        /// <summary>
        /// The rows, none selected, in the identity-data group and instance or type as asked; the
        /// units and value columns are added for a manager that returns the selected rows.
        /// </summary>
        public DataTable ToDataTable(bool includeParameterUnitsAndValueColumns, bool markAllRowsAsInstance)
        {
            // The units and value columns appear only when the caller asks and the manager returns
            // selected rows.
            bool unitsAndValue = includeParameterUnitsAndValueColumns && _returnOnlySelectedRows;
            DataTable table = new DataTable();
            table.Columns.Add(SharedCreationManagerConstants.column_Selected, typeof(bool));
            table.Columns.Add(SharedCreationManagerConstants.column_FileName, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_Group, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterName, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterType, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterGroup, typeof(string));
            if (unitsAndValue)
            {
                table.Columns.Add(SharedCreationManagerConstants.column_ParameterUnits, typeof(string));
                table.Columns.Add(SharedCreationManagerConstants.column_ParameterValue, typeof(string));
            }
            table.Columns.Add(SharedCreationManagerConstants.column_IsInstance, typeof(bool));
            table.Columns.Add(SharedCreationManagerConstants.column_GUID, typeof(string));
            // The object columns hold the ExternalDefinition and ForgeTypeId values themselves,
            // not text.
            table.Columns.Add(SharedCreationManagerConstants.column_ParameterDefinition, typeof(object));
            table.Columns.Add(SharedCreationManagerConstants.column_FilePath, typeof(string));
            table.Columns.Add(SharedCreationManagerConstants.column_BuiltInUnits, typeof(object));
            table.Columns.Add(SharedCreationManagerConstants.column_BuiltInType, typeof(object));
            table.Columns.Add(SharedCreationManagerConstants.column_BuiltInStorageType, typeof(object));

            // Without an active document, the unit is null for every row.
            Document doc = _uiApp.ActiveUIDocument?.Document;
            foreach (ExternalDefinition definition in _definitions)
            {
                ForgeTypeId spec = definition.GetDataType();
                // A measurable spec gets the document's display unit for that spec, e.g. a length
                // spec in a project formatted in millimetres. Non-measurable specs get no unit.
                ForgeTypeId unit = doc != null && UnitUtils.IsMeasurableSpec(spec) ? doc.GetUnits().GetFormatOptions(spec).GetUnitTypeId() : null;
                DataRow row = table.NewRow();
                row[SharedCreationManagerConstants.column_Selected] = false;
                row[SharedCreationManagerConstants.column_FileName] = Path.GetFileName(_path);
                row[SharedCreationManagerConstants.column_Group] = definition.OwnerGroup?.Name;
                row[SharedCreationManagerConstants.column_ParameterName] = definition.Name;
                row[SharedCreationManagerConstants.column_ParameterType] = LabelUtils.GetLabelForSpec(spec);
                // Every row shows the Identity Data group label, whatever the definition.
                row[SharedCreationManagerConstants.column_ParameterGroup] = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData);
                if (unitsAndValue)
                {
                    row[SharedCreationManagerConstants.column_ParameterUnits] = unit == null ? string.Empty : LabelUtils.GetLabelForUnit(unit);
                    row[SharedCreationManagerConstants.column_ParameterValue] = string.Empty;
                }
                // Every row gets the same instance-or-type value.
                row[SharedCreationManagerConstants.column_IsInstance] = markAllRowsAsInstance;
                row[SharedCreationManagerConstants.column_GUID] = definition.GUID.ToString();
                row[SharedCreationManagerConstants.column_ParameterDefinition] = definition;
                row[SharedCreationManagerConstants.column_FilePath] = _path;
                // Rows without a unit store DBNull.Value, the DataTable's empty-cell value.
                row[SharedCreationManagerConstants.column_BuiltInUnits] = (object)unit ?? DBNull.Value;
                row[SharedCreationManagerConstants.column_BuiltInType] = spec;
                row[SharedCreationManagerConstants.column_BuiltInStorageType] = GetStorageType(spec);
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>How a parameter of the data type keeps its value.</summary>
        private static StorageType GetStorageType(ForgeTypeId spec)
        {
            // Text and multiline text map to String, integer and yes/no to Integer, and measurable
            // specs to Double. Any spec not matched above falls to ElementId.
            if (spec == SpecTypeId.String.Text || spec == SpecTypeId.String.MultilineText)
                return StorageType.String;
            if (spec == SpecTypeId.Int.Integer || spec == SpecTypeId.Boolean.YesNo)
                return StorageType.Integer;
            if (UnitUtils.IsMeasurableSpec(spec))
                return StorageType.Double;
            return StorageType.ElementId;
        }
    }
}
