/*
 * Defines and writes the placement-grid schema, a set of string fields under a fixed GUID: group
 * id, group name, space unique id, grid XML, element XML and extended-info XML.
 * SetSchemaFieldsSubComponents fills it for one grid subcomponent by calling SetSchemaEntity once
 * per field. Each call reuses the element's existing entity, so earlier fields survive.
 * VirtualGridSubcomponent.GetUniqueGroupsFromElements reads the GroupID field written here.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding;
using System;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas
{
    public class VGridSchema
    {
        public const string groupName = "GroupName";
        public const string groupID = "GroupID";
        public const string gridInfo = "GridInfo";
        public const string elementInfo = "ElementInfo";
        public const string spaceInfo = "SpaceInfo";
        public const string extendInfo = "ExtendInfo";

        private const string DefaultSchemaName = "PalcementGrid";
        private const string DefaultSchemaGuid = "580F22B8-8B8D-4C39-B7D4-88547D14CA57";

        /// <summary>
        /// All six fields are strings, so structured data is stored as serialized XML and ids as
        /// text.
        /// </summary>
        public static Schema CreateSchema(string SchemaName, Guid guid)
        {
            var builder = new SchemaBuilder(guid);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Vendor);
            builder.SetVendorId("AGAC");
            builder.AddSimpleField(groupName, typeof(string));
            builder.AddSimpleField(groupID, typeof(string));
            builder.AddSimpleField(gridInfo, typeof(string));
            builder.AddSimpleField(elementInfo, typeof(string));
            builder.AddSimpleField(spaceInfo, typeof(string));
            builder.AddSimpleField(extendInfo, typeof(string));
            builder.SetSchemaName(SchemaName);
            return builder.Finish();
        }

        /// <summary>
        /// Reuses the schema registered for the GUID and builds it only the first time.
        /// </summary>
        public static Schema CreateAccesSchema(string SchemaName, Guid guid)
        {
            var schema = Schema.Lookup(guid);
            if (schema == null)
            {
                schema = CreateSchema(SchemaName, guid);
            }
            return schema;
        }

        /// <summary>
        /// Sets one field on the element's placement-grid entity, starting from the existing entity
        /// when it is valid so other fields are kept. Only string values match this schema's
        /// fields, and SetEntity needs an open transaction.
        /// </summary>
        public static void SetSchemaEntity(Element element, string schemaField, object fieldData, string schemaName = DefaultSchemaName, string schemaGuid = DefaultSchemaGuid)
        {
            var schema = CreateAccesSchema(schemaName, new Guid(schemaGuid));
            var entity = new Entity(schema);
            if (schema != null)
            {
                var existingEntity = element.GetEntity(schema);
                if (existingEntity.IsValid())
                {
                    entity = existingEntity;
                }
            }

            schema.GetField(schemaField);

            switch (fieldData)
            {
                case int intValue:
                    entity.Set(schemaField, intValue);
                    break;
                case short shortValue:
                    entity.Set(schemaField, shortValue);
                    break;
                case byte byteValue:
                    entity.Set(schemaField, byteValue);
                    break;
                case double doubleValue:
                    entity.Set(schemaField, doubleValue, UnitTypeId.Meters);
                    break;
                case float floatValue:
                    entity.Set(schemaField, floatValue);
                    break;
                case bool boolValue:
                    entity.Set(schemaField, boolValue);
                    break;
                case string stringValue:
                    entity.Set(schemaField, stringValue);
                    break;
                case Guid guidValue:
                    entity.Set(schemaField, guidValue);
                    break;
                case ElementId idValue:
                    entity.Set(schemaField, idValue);
                    break;
                case XYZ xyzValue:
                    entity.Set(schemaField, xyzValue);
                    break;
                case UV uvValue:
                    entity.Set(schemaField, uvValue);
                    break;
            }

            element.SetEntity(entity);
        }

        /// <summary>
        /// Stamps a grid subcomponent with its group id, the space unique id when known, the
        /// caller's grid XML, element XML holding grid indices x and y and the binding, and the
        /// extend info when given.
        /// </summary>
        public static void SetSchemaFieldsSubComponents(FamilyInstance newFi, string groupId, int x, int y, string xmlGridInfo, SpatialElement spatialElement, GroupToGroupBinding binding, LockedGroupExtendInfo extendInfoObj)
        {
            SetSchemaEntity(newFi, groupID, groupId);
            if (spatialElement != null)
            {
                // Stored as UniqueId text, unlike GroupingSchema, which keeps the space's
                // ElementId.
                SetSchemaEntity(newFi, spaceInfo, spatialElement.UniqueId);
            }
            SetSchemaEntity(newFi, gridInfo, xmlGridInfo);

            // Grid and extend info are left out of the element XML because they have their own
            // fields in this schema.
            VirtualGridInfo noGridInfo = null;
            LockedGroupExtendInfo noExtendInfo = null;
            var schemaSubclass = new MepSchemaSubclass(x, y, false, noGridInfo, noExtendInfo) { binding = binding };
            var elementXml = Utilities.Serializer.SerializeXml(schemaSubclass);
            SetSchemaEntity(newFi, elementInfo, elementXml);

            // When extendInfoObj is null the field is not touched, so a value written earlier on
            // this element remains.
            if (extendInfoObj != null)
            {
                var extendXml = Utilities.Serializer.SerializeXml(extendInfoObj);
                SetSchemaEntity(newFi, extendInfo, extendXml);
            }
        }

        /// <summary>
        /// Looks up by the fixed GUID; callers treat null as no placement-grid data.
        /// </summary>
        public static Schema GetSchema()
        {
            return LanmeNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.GetSchema(new Guid(DefaultSchemaGuid));
        }
    }
}
