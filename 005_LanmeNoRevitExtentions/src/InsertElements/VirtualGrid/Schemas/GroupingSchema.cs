/*
 * Defines and writes the extensible-storage schema that holds an element's grouping data: group
 * name, owning space id, type id, and a serialized MepSchemaSubclass with grid position and
 * binding. The schema is looked up by its fixed GUID and built only if it is absent. Each call to
 * SetSchemaEntity loads the element's current entity, sets one field and stores the entity back,
 * so several calls add fields to the same element. Readers such as
 * VirtualGridSubcomponent.GetVGSubComponentFromElement depend on the field names and the XML
 * written here.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding;
using System;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas
{
    public class GroupingSchema
    {
        /// <summary>
        /// These names are the keys for both writing and reading, so they must match the fields of
        /// the schema already stored under the GUID.
        /// </summary>
        public const string groupName = "GroupName";
        public const string spaceID = "SpaceID";
        public const string typeID = "TypeID";
        public const string typeName = "TypeName";
        public const string FlowValue = "FlowValue";
        public const string xIndex = "XIndex";
        public const string yIndex = "YIndex";

        /// <summary>
        /// A schema is fixed once built for a GUID, so changing the field list needs a new GUID and
        /// name.
        /// </summary>
        private const string DefaultSchemaName = "GroupingSchemaV01";
        private const string DefaultSchemaGuid = "AC2D1A6E-012E-487D-A751-B81D63F92ADC";

        public static Schema CreateSchema(string SchemaName, Guid guid)
        {
            var builder = new SchemaBuilder(guid);
            // Anyone can read entities of this schema, but only add-ins registered under the
            // vendor id set below can write them.
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Vendor);
            builder.SetVendorId("AGAC");
            builder.AddSimpleField(groupName, typeof(string));
            builder.AddSimpleField(spaceID, typeof(ElementId));
            builder.AddSimpleField(typeID, typeof(ElementId));
            builder.AddSimpleField(typeName, typeof(string));
            // FlowValue is a length-spec double, so writes must supply a unit; SetSchemaEntity
            // passes meters for every double.
            builder.AddSimpleField(FlowValue, typeof(double)).SetSpec(SpecTypeId.Length);
            builder.SetSchemaName(SchemaName);
            return builder.Finish();
        }

        /// <summary>
        /// Returns the schema already registered for the GUID and builds it only on first use,
        /// because a second schema cannot be built with the same GUID.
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
        /// Writes one field on the element's entity, using the default grouping schema unless
        /// another name and GUID are given. Reusing the existing valid entity keeps fields written
        /// earlier; starting from a new Entity would replace them. The value's runtime type picks
        /// the Set overload and must match the field's declared type, and SetEntity changes the
        /// document, so an open transaction is required.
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

            // A value whose type matches no case, including null, sets no field, yet the entity is
            // still stored.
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
        /// Stamps a newly placed instance with its grouping data: group name, owning space when
        /// known, its own type id, and an XML snapshot with grid indices x and y, the binding and,
        /// when a manager is given, its grid and extended info. Each field is a separate
        /// SetSchemaEntity call on the same entity.
        /// </summary>
        public static void SetSchemaFieldsXY(FamilyInstance newFi, string xParameterName, int x, int y, GroupToGroupBinding binding, SpatialElement spatialElement, string groupName = "", IVirtualGridManager vgManager = null)
        {
            SetSchemaEntity(newFi, GroupingSchema.groupName, groupName);
            if (spatialElement != null)
            {
                SetSchemaEntity(newFi, spaceID, spatialElement.Id);
            }
            SetSchemaEntity(newFi, typeID, newFi.GetTypeId());

            VirtualGridInfo gridInfo = null;
            LockedGroupExtendInfo extendInfo = null;
            if (vgManager != null)
            {
                gridInfo = vgManager.GridInfo;
                extendInfo = vgManager.ExtendedInfo;
            }

            // The serialized MepSchemaSubclass goes into the TypeName field, where
            // GetVGSubComponentFromElement reads it back to find the bound group.
            var schemaSubclass = new MepSchemaSubclass(x, y, false, gridInfo, extendInfo) { binding = binding };
            var xml = Utilities.Serializer.SerializeXml(schemaSubclass);
            SetSchemaEntity(newFi, typeName, xml);
        }

        /// <summary>
        /// Looks the schema up by the default GUID without building it; callers treat a null result
        /// as no grouping data.
        /// </summary>
        public static Schema GetSchema()
        {
            return LanmeNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.GetSchema(new Guid(DefaultSchemaGuid));
        }
    }
}
