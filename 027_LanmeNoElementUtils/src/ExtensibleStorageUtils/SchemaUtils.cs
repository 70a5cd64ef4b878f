using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.ElementUtils.ExtensibleStorageUtils
{
    /// <summary>
    /// Class representing utilities for working with schemas in Revit.
    /// </summary>
    public class SchemaUtils
    {
        /// <summary>
        /// Gets or sets the VendorId of the schema.
        /// </summary>
        public static string VendorId = "NORSATIA";

        /// <summary>
        /// Retrieves the schema by its GUID.
        /// </summary>
        /// <param name="guid">The GUID of the schema.</param>
        /// <returns>The Schema object with the specified GUID, or null if not found.</returns>
        public static Schema GetSchema(Guid guid)
        {
            return Schema.Lookup(guid);
        }

        /// <summary>
        /// Creates an access schema with the specified schema name, GUID, and schema field.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="guid">The GUID of the schema.</param>
        /// <param name="schemaField">The schema field.</param>
        /// <returns>The created Schema object.</returns>
        public static Schema CreateAccesSchema(string schemaName, Guid guid, string schemaField)
        {
            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                schema = CreateSchema(schemaName, guid, schemaField);
            }
            return schema;
        }

        /// <summary>
        /// Creates a schema with the specified schema name, GUID, and schema field.
        /// </summary>
        /// <param name="SchemaName">The name of the schema.</param>
        /// <param name="guid">The GUID of the schema.</param>
        /// <param name="schemaField">The schema field.</param>
        /// <returns>The created Schema object.</returns>
        public static Schema CreateSchema(string SchemaName, Guid guid, string schemaField)
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
            schemaBuilder.SetVendorId(VendorId);

            schemaBuilder.AddSimpleField(schemaField, typeof(string));

            schemaBuilder.SetSchemaName(SchemaName);

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Creates a schema with the specified parameters.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="fieldNames">An array of field names for the schema.</param>
        /// <param name="documentation">The documentation for the schema.</param>
        /// <returns>The created Schema object.</returns>
        public static Schema CreateSchema(string schemaName, string[] fieldNames, string documentation)
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(Guid.NewGuid());
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
            schemaBuilder.SetVendorId(VendorId);
            schemaBuilder.SetSchemaName(schemaName);
            if (documentation != null)
            {
                schemaBuilder.SetDocumentation(documentation);
            }

            foreach (var fieldName in fieldNames)
            {
                schemaBuilder.AddSimpleField(fieldName, typeof(string));
            }

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Creates a schema with the specified parameters.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="schemaGuid">The GUID of the schema.</param>
        /// <param name="fieldName">The name of the field.</param>
        /// <param name="documentation">The documentation for the schema.</param>
        /// <param name="type">The type of the field.</param>
        /// <returns>The created Schema object.</returns>
        public static Schema CreateSchema(string schemaName, Guid schemaGuid, ForgeTypeId unitType = null, string fieldName = null, string documentation = null, Type type = null)
        {
            if (unitType == null)
                unitType = SpecTypeId.Number; ;

            SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId(VendorId);
            schemaBuilder.SetSchemaName(schemaName);
            if (documentation != null)
            {
                schemaBuilder.SetDocumentation(documentation);
            }

            if (fieldName != null && type != null)
            {
                FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField(fieldName, type);
                if (documentation != null)
                {
                    fieldBuilder.SetDocumentation(documentation);
                }
                if (type != typeof(string))
                {
                    fieldBuilder.SetSpec(unitType);
                }
            }

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Creates a schema with the specified parameters.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="schemaGuid">The GUID of the schema.</param>
        /// <param name="fieldName">The name of the field.</param>
        /// <param name="documentation">The documentation for the schema.</param>
        /// <param name="type">The type of the field.</param>
        /// <returns>The created Schema object.</returns>
        public static Schema CreateSchemaAccessLevelVendor(string schemaName, Guid schemaGuid, ForgeTypeId unitType = null, string fieldName = null, string documentation = null, Type type = null)
        {
            if (unitType == null)
                unitType = SpecTypeId.Number; ;

            SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
            schemaBuilder.SetVendorId(VendorId);
            schemaBuilder.SetSchemaName(schemaName);
            if (documentation != null)
            {
                schemaBuilder.SetDocumentation(documentation);
            }

            if (fieldName != null && type != null)
            {
                FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField(fieldName, type);
                if (documentation != null)
                {
                    fieldBuilder.SetDocumentation(documentation);
                }
                if (type != typeof(string))
                {
                    fieldBuilder.SetSpec(unitType);
                }
            }

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Gets or creates a schema with the specified parameters.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="guid">The GUID of the schema.</param>
        /// <param name="fieldName">The name of the field.</param>
        /// <param name="documentation">The documentation for the schema.</param>
        /// <returns>The retrieved or created Schema object, or null if an exception occurs.</returns>
        public static Schema GetOrCreateSchema(string schemaName, Guid guid, string fieldName, string documentation)
        {
            return GetOrCreateSchema(schemaName, guid, SpecTypeId.Length, fieldName, documentation, typeof(string));
        }

        /// <summary>
        /// Gets or creates a schema with the specified parameters.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="guid">The unique identifier for the schema.</param>
        /// <param name="fieldName">The name of the field in the schema.</param>
        /// <param name="documentation">The documentation for the schema.</param>
        /// <param name="type">The type of the field in the schema.</param>
        /// <returns>The retrieved or created schema. Returns null if an exception occurs.</returns>
        public static Schema GetOrCreateSchema(string schemaName, Guid guid, ForgeTypeId unitType, string fieldName, string documentation, Type type)
        {
            try
            {
                Schema schema = Schema.Lookup(guid);
                if (schema == null)
                {
                    schema = CreateSchema(schemaName, guid, unitType, fieldName, documentation, type);
                }
                return schema;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Retrieves or creates a schema with the specified schema name, document, built-in categories, field names, and documentation.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="document">The document to create the schema in.</param>
        /// <param name="builtInCategories">The built-in categories for the schema.</param>
        /// <param name="fieldNames">The names of the fields in the schema.</param>
        /// <param name="documentation">The documentation for the schema.</param>
        /// <param name="createIfNotExist">Indicates whether to create the schema if it doesn't exist. Default is true.</param>
        /// <returns>The retrieved or created schema.</returns>
        public static Schema GetOrCreateSchema(string schemaName, Document document, BuiltInCategory[] builtInCategories, string[] fieldNames, string documentation, bool createIfNotExist = true)
        {
            try
            {
                Schema schema = null;
                schema = GetSchemaByNameAndValidEntityByElements(schemaName, document, builtInCategories);

                if (schema == null && createIfNotExist)
                {
                    schema = CreateSchema(schemaName, fieldNames, documentation);
                }
                return schema;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Retrieves or creates a schema based on the specified parameters.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="elements">The array of elements used to check if the schema has a valid entity.</param>
        /// <param name="fieldName">The name of the field in the schema.</param>
        /// <param name="documentation">The documentation for the schema.</param>
        /// <param name="type">The type of the field in the schema.</param>
        /// <returns>The retrieved or created schema object.</returns>
        public static Schema GetOrCreateSchema(string schemaName, Element[] elements, ForgeTypeId unitType = null, string fieldName = null, string documentation = null, Type type = null)
        {
            try
            {
                if (unitType == null)
                    unitType = SpecTypeId.Number; ;

                Schema schema = null;
                List<Element> elementList = new List<Element>();
                foreach (var element in elements)
                {
                    elementList.Add(element);
                }
                schema = GetSchemaByNameAndValidEntityByElements(schemaName, elementList);

                if (schema == null)
                {
                    schema = Schema.ListSchemas().FirstOrDefault(s => s != null && s.VendorId == VendorId && schemaName.Equals(s.SchemaName));
                }

                if (schema == null)
                {
                    schema = CreateSchema(schemaName, Guid.NewGuid(), unitType, fieldName, documentation, type);
                }

                return schema;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Gets a schema by its name and a valid entity associated with the specified elements.
        /// </summary>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="document">The document containing the elements.</param>
        /// <param name="builtInCategories">The built-in categories of the elements.</param>
        /// <returns>The schema matching the name and containing a valid entity; otherwise, null.</returns>
        public static Schema GetSchemaByNameAndValidEntityByElements(string schemaName, Document document, BuiltInCategory[] builtInCategories)
        {
            try
            {
                var schemaList = Schema.ListSchemas().ToList();
                if (schemaList != null && schemaList.Count > 0)
                {
                    foreach (var schema in schemaList)
                    {
                        foreach (var builtInCategory in builtInCategories)
                        {
                            FilteredElementCollector fec = new FilteredElementCollector(document);
                            fec.OfCategory(builtInCategory).WhereElementIsNotElementType();

                            foreach (var element in fec)
                            {
                                if (element != null)
                                {
                                    try
                                    {
                                        if (element.GetEntity(schema).IsValid())
                                        {
                                            if (schemaName.Equals(schema.SchemaName))
                                                return schema;
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the schema that matches the specified schema name and has a valid entity associated with it, 
        /// using the provided list of elements.
        /// </summary>
        /// <param name="schemaName">The name of the schema to search for.</param>
        /// <param name="elements">The list of elements to check for valid entities.</param>
        /// <returns>The schema that matches the specified name and has a valid entity, or null if not found.</returns>
        public static Schema GetSchemaByNameAndValidEntityByElements(string schemaName, List<Element> elements)
        {
            if (!string.IsNullOrEmpty(schemaName) && elements != null && elements.Count > 0)
            {
                try
                {
                    var schemaList = Schema.ListSchemas().ToList();
                    if (schemaList != null && schemaList.Count > 0)
                    {
                        foreach (var schema in schemaList)
                        {
                            if (schema != null)
                            {
                                if (schema.VendorId == "NORSATIA" || schema.ReadAccessGranted())
                                {
                                    for (int i = 0; i < elements.Count; i++)
                                    {
                                        if (elements[i] != null)
                                        {
                                            try
                                            {
                                                if (elements[i].GetEntity(schema).IsValid())
                                                {
                                                    if (schemaName.Equals(schema.SchemaName))
                                                        return schema;
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the schema entity for a given element with a string data and schema information.
        /// </summary>
        /// <param name="element">The element to set the schema entity for.</param>
        /// <param name="Data">The string data to be set in the schema entity.</param>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="schemaGuid">The GUID of the schema.</param>
        /// <param name="schemaField">The field in the schema where the data will be set.</param>
        public static void SetStringSchemaEntity(Element element, String Data, String schemaName, String schemaGuid, String schemaField)
        {
            Schema schema = CreateAccesSchema(schemaName, new Guid(schemaGuid), schemaField);

            if (schema != null)
            {
                Entity entity = new Entity(schema);
                Field field = schema.GetField(schemaField);
                entity.Set<string>(schemaField, Data);
                element.SetEntity(entity);
            }
        }

        /// <summary>
        /// Sets the data for the specified schema entity in the given element.
        /// </summary>
        /// <param name="element">The element to set the schema entity in.</param>
        /// <param name="schemaField">The name of the field in the schema.</param>
        /// <param name="fieldData">The data to be set for the schema field.</param>
        /// <param name="schemaName">The name of the schema.</param>
        /// <param name="schemaGuid">The GUID of the schema.</param>
        public static void SetSchemaEntity(Element element, string schemaField, Object fieldData, String schemaName, String schemaGuid)
        {
            Schema schema = (fieldData == null || fieldData is string)
                ? CreateAccesSchema(schemaName, new Guid(schemaGuid), schemaField)
                : CreateTypedAccesSchema(schemaName, new Guid(schemaGuid), schemaField, fieldData.GetType());

            SetSchemaEntity(schema, element, schemaField, fieldData);

        }

        private static Schema CreateTypedAccesSchema(string schemaName, Guid guid, string schemaField, Type type)
        {
            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
                schemaBuilder.SetVendorId(VendorId);
                FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField(schemaField, type);
                if (type == typeof(double) || type == typeof(float) || type == typeof(XYZ) || type == typeof(UV))
                {
                    fieldBuilder.SetSpec(SpecTypeId.Number);
                }
                schemaBuilder.SetSchemaName(schemaName);
                schema = schemaBuilder.Finish();
            }
            return schema;
        }

        /// <summary>
        /// Sets the data of a schema entity in the specified element and schema field.
        /// </summary>
        /// <param name="schema">The schema that defines the entity.</param>
        /// <param name="element">The element where the entity will be set.</param>
        /// <param name="schemaField">The field in the schema where the data will be set.</param>
        /// <param name="fieldData">The data to be set in the schema field.</param>
        public static void SetSchemaEntity(Schema schema, Element element, string schemaField, Object fieldData)
        {
            if (schema != null && element != null && element.Document.IsModifiable)
            {
                Entity entity = new Entity(schema);
                Field field = schema.GetField(schemaField);

                if (fieldData is int)
                {
                    entity.Set<int>(schemaField, (int)fieldData);
                }
                else if (fieldData is short)
                {
                    entity.Set<short>(schemaField, (short)fieldData);
                }
                else if (fieldData is byte)
                {
                    entity.Set<byte>(schemaField, (byte)fieldData);
                }
                else if (fieldData is double)
                {
                    entity.Set<double>(schemaField, (double)fieldData);
                }
                else if (fieldData is float)
                {
                    entity.Set<float>(schemaField, (float)fieldData);
                }
                else if (fieldData is bool)
                {
                    entity.Set<bool>(schemaField, (bool)fieldData);
                }
                else if (fieldData is string)
                {
                    entity.Set<string>(schemaField, fieldData as string);
                }
                else if (fieldData is Guid)
                {
                    entity.Set<Guid>(schemaField, (Guid)fieldData);
                }
                else if (fieldData is ElementId)
                {
                    entity.Set<ElementId>(schemaField, (ElementId)fieldData);
                }
                else if (fieldData is XYZ)
                {
                    entity.Set<XYZ>(schemaField, (XYZ)fieldData);
                }
                else if (fieldData is UV)
                {
                    entity.Set<UV>(schemaField, (UV)fieldData);
                }

              
                element.SetEntity(entity);
            }
        }

        /// <summary>
        /// Proceeds with the old schemas by erasing them and generating the regenerated document.
        /// </summary>
        /// <param name="document">The document containing the old schemas.</param>
        public static void ProceedOldSchemas(Document document)
        {
            Schema prevSchema = GetSchema(new Guid("d8606e35-d975-41b4-b394-5f9717b4980d"));
            Schema prevSchema2 = GetSchema(new Guid("97ec7e5e-dd9d-4a64-b0d0-dfedd85e4b63"));

            if (prevSchema != null || prevSchema2 != null)
            {

                try
                {
                    document.EraseSchemaAndAllEntities(prevSchema);
                }
                catch { }
                try
                {
                    document.EraseSchemaAndAllEntities(prevSchema2);
                }
                catch { }

                DocumentRefreshUtils.RegenerateDocument(document);
            }
        }

        /// <summary>
        /// Erases the specified schema and all entities associated with it from the given document.
        /// </summary>
        /// <param name="guidString">The GUID of the schema to erase.</param>
        /// <param name="doc">The document from which to erase the schema and entities.</param>
        public static void EraseSchemaAndAllEntities(string guidString, Document doc)
        {
            try
            {
                Schema toSchema = GetSchema(new Guid(guidString));
                doc.EraseSchemaAndAllEntities(toSchema);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Retrieves the string value of a field in an entity associated with an element.
        /// </summary>
        /// <param name="schema">The schema associated with the entity.</param>
        /// <param name="element">The element containing the entity.</param>
        /// <param name="fieldName">The name of the field to retrieve the value from.</param>
        /// <returns>The string value of the specified field, or null if the entity or field is not found or invalid.</returns>
        public static string GetEntityValueString(Schema schema, Element element, string fieldName)
        {
            try
            {
                Entity entity = element.GetEntity(schema);

                if (entity != null && entity.IsValid())
                {
                    return (string)entity.Get<string>(fieldName);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Creates a schema with a single string field.
        /// </summary>
        /// <param name="SchemaName">The name of the schema.</param>
        /// <param name="guid">The unique identifier of the schema.</param>
        /// <param name="schemaField">The name of the schema field.</param>
        /// <returns>The created schema.</returns>
        public static Schema CreateSchemaPublicString(string SchemaName, Guid guid, string schemaField)
        {
            try
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
                schemaBuilder.SetReadAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
                schemaBuilder.SetVendorId(SchemaUtils.VendorId);

                schemaBuilder.AddSimpleField(schemaField, typeof(String));

                schemaBuilder.SetSchemaName(SchemaName);

                return schemaBuilder.Finish();
            }
            catch (Exception) { }

            return null;

        }
        /// <summary>
        /// Creates a schema with multiple string fields.
        /// </summary>
        /// <param name="SchemaName">The name of the schema.</param>
        /// <param name="guid">The unique identifier of the schema.</param>
        /// <param name="schemaFields">An array of schema field names.</param>
        /// <returns>The created schema.</returns>
        public static Schema CreateSchemaPublicString(string SchemaName, Guid guid, string[] schemaFields)
        {
            try
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
                schemaBuilder.SetReadAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
                schemaBuilder.SetVendorId(SchemaUtils.VendorId);

                foreach (var field in schemaFields)
                {
                    schemaBuilder.AddSimpleField(field, typeof(String));
                }

                schemaBuilder.SetSchemaName(SchemaName);

                return schemaBuilder.Finish();
            }
            catch (Exception) { }

            return null;

        }
    }
}
