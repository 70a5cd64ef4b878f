/*
 * Keeps a Code/Value DataTable inside a DataSet and stores the whole set as an XML string in one
 * field of an extensible-storage entity on Project Information. InitData or InitDataIfExists must
 * run first to fill the shared fields: they load the stored XML, or build an empty table when
 * nothing is stored. GetDataView filters rows by Code. DeleteElement deletes an element and
 * records its UniqueId. RefreshSerialization then drops the matching rows and writes the set back
 * through Serialize. Unlike the other methods, the Init methods and Serialize rethrow their
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.Exceptions;
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Persistence
{
    public class ProjectInfoPersistence
    {
        /// <summary>
        /// These four names are the column, table and DataSet names written into the stored XML, so
        /// changing them breaks reading data saved earlier.
        /// </summary>
        public static string Code_FieldName = "Code";
        public static string Value_FieldName = "Value";
        public static string Main_TableName = "Main";
        public static string DataSet_Name = "Data";

        protected Document _document;
        /// <summary>
        /// Always the document's Project Information element once either Init method has run.
        /// </summary>
        protected Element _schemaElement;
        protected Schema _schema;
        protected DataSet _dataSet;
        protected DataTable _dataTable;

        protected string _schemaName;
        protected Guid _schemaGuid;
        protected string _schemaFieldName;
        protected string _schemaDocumentation;

        /// <summary>
        /// Gets the schema, creating it if needed, then reads the stored string. An empty value
        /// gives a fresh DataSet holding a "Main" table with untyped Code and Value columns;
        /// otherwise the XML is deserialized.
        /// </summary>
        public void InitData(Document document, string schemaName, Guid schemaGuid, string schemaFieldName, string schemaDocumentation)
        {
            try
            {
                _schemaName = schemaName;
                _schemaGuid = schemaGuid;
                _schemaFieldName = schemaFieldName;
                _schemaDocumentation = schemaDocumentation;

                _document = document;
                _schemaElement = document.ProjectInformation;
                _schema = LanmeNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.GetOrCreateSchema(schemaName, schemaGuid, schemaFieldName, schemaDocumentation);

                string centralValue = LanmeNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.GetEntityValueString(_schema, _schemaElement, schemaFieldName);
                if (String.IsNullOrEmpty(centralValue))
                {
                    _dataSet = new DataSet(DataSet_Name);
                    _dataTable = new DataTable(Main_TableName);
                    _dataTable.Columns.Add(Code_FieldName);
                    _dataTable.Columns.Add(Value_FieldName);

                    _dataSet.Tables.Add(_dataTable);
                }
                else
                {
                    _dataSet = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(centralValue, typeof(DataSet), true) as DataSet;
                    // If the stored set has no "Main" table, _dataTable keeps its earlier value
                    // (null on a new instance). Serialize then writes nothing unless forced.
                    if (_dataSet.Tables.Contains(Main_TableName))
                    {
                        _dataTable = _dataSet.Tables[Main_TableName];
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Same loading as InitData, except that the schema is only looked up with Schema.Lookup
        /// and never created, so an unregistered schema leaves _schema null.
        /// </summary>
        public void InitDataIfExists(Document document, string schemaName, Guid schemaGuid, string schemaFieldName, string schemaDocumentation)
        {
            try
            {
                _schemaName = schemaName;
                _schemaGuid = schemaGuid;
                _schemaFieldName = schemaFieldName;
                _schemaDocumentation = schemaDocumentation;

                _document = document;
                _schemaElement = document.ProjectInformation;
                _schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(schemaGuid);

                string centralValue = LanmeNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.GetEntityValueString(_schema, _schemaElement, schemaFieldName);
                if (String.IsNullOrEmpty(centralValue))
                {
                    _dataSet = new DataSet(DataSet_Name);
                    _dataTable = new DataTable(Main_TableName);
                    _dataTable.Columns.Add(Code_FieldName);
                    _dataTable.Columns.Add(Value_FieldName);

                    _dataSet.Tables.Add(_dataTable);
                }
                else
                {
                    _dataSet = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(centralValue, typeof(DataSet), true) as DataSet;
                    if (_dataSet.Tables.Contains(Main_TableName))
                    {
                        _dataTable = _dataSet.Tables[Main_TableName];
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the current rows whose Code equals CodeId, using the filter string built by
        /// DataSetUtilities, or null if building the view throws.
        /// </summary>
        protected DataView GetDataView(string CodeId)
        {
            try
            {
                return new DataView(_dataTable, DataSetUtilities.GetString4RowFilter(Code_FieldName, CodeId), "", DataViewRowState.CurrentRows);
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Writes only when schema, DataSet and table are all set, then regenerates the document.
        /// With forceNullSerialization, a missing part leads to an empty string being written
        /// instead, clearing the stored data.
        /// </summary>
        public void Serialize(bool forceNullSerialization = false)
        {
            try
            {
                if (_schema != null && _dataSet != null && _dataTable != null)
                {
                    string serialized = Serializer.SerializeXml(_dataSet);
                    LanmeNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.SetSchemaEntity(_schema, _schemaElement, _schemaFieldName, serialized);
                    DocumentRefreshUtils.RegenerateDocument(_document);
                }
                else
                {
                    if (forceNullSerialization)
                    {
                        LanmeNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.SetSchemaEntity(_schema, _schemaElement, _schemaFieldName, "");
                        DocumentRefreshUtils.RegenerateDocument(_document);
                    }
                }
            }
            catch (Exception exc)
            {
                throw;
            }
        }

        /// <summary>
        /// May return null if no Init method has run or the stored XML had no "Main" table.
        /// </summary>
        public DataTable GetDataTableMain()
        {
            try
            {
                return _dataTable;
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        public void DeleteElement(Element radiator, ref List<string> deletedUids)
        {
            try
            {
                // The UniqueId is read before deletion because a deleted element can no longer be
                // queried.
                string uid = radiator.UniqueId;
                DocumentUtils.DeleteElement(radiator);

                // The id is added only when the delete succeeded; failures are swallowed and leave
                // the list unchanged.
                deletedUids.Add(uid);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes the stored row for each deleted id and saves. A code that matches zero rows, or
        /// two or more rows, removes nothing; for example, two rows with the same UniqueId both
        /// stay.
        /// </summary>
        public void RefreshSerialization(List<string> deletedUids)
        {
            try
            {
                foreach (string uid in deletedUids)
                {
                    DataView dv = GetDataView(uid);
                    if (dv != null && dv.Count == 1)
                    {
                        dv[0].Delete();
                    }
                }

                // Commits the row deletions so the table holds only the remaining rows before it
                // is serialized.
                _dataTable?.AcceptChanges();

                // Exceptions from Serialize are rethrown there but caught by this method's own
                // catch.
                Serialize();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
