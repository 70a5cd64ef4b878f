/*
 * Finds or registers an extensible storage schema that is identified by a GUID and holds one
 * string-to-string map field, and fetches the entity that stores its data in a document. The GUID,
 * name, documentation and field name all come from the constructor, so each instance describes
 * exactly one schema.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Linq;

namespace LanmeNo.ElementUtils.PersistanceUtils
{
	public class ZaltezaSchemaBase
	{
		protected Guid SchemaGuid;
		protected string SchemaName;
		protected string Documentation;
		protected string FieldName;

		public ZaltezaSchemaBase(Guid schemaGuid, string schemaName, string documentation, string fieldName)
		{
			SchemaGuid = schemaGuid;
			SchemaName = schemaName;
			Documentation = documentation;
			FieldName = fieldName;
		}

		private Schema CreateSchema()
		{
			// Called only when no schema with this GUID is registered yet; public write access
			// lets any add-in change the stored data.
			SchemaBuilder sb = new SchemaBuilder(SchemaGuid);
			// allow anyone to read the object
			sb.SetReadAccessLevel(AccessLevel.Public);
			sb.SetWriteAccessLevel(AccessLevel.Public);
			sb.SetVendorId("AGAC");
			sb.SetSchemaName(SchemaName);
			if (Documentation != null)
			{
				sb.SetDocumentation(Documentation);
			}
			// The single field maps string keys to string values.
			var fieldBuilder = sb.AddMapField(FieldName, typeof(string), typeof(string));
			if (Documentation != null)
			{
				fieldBuilder.SetDocumentation(Documentation);
			}
			return sb.Finish();
		}

		public Schema GetSchema()
		{
			try
			{
				// Returns null when the schema is not registered yet, and also when the lookup
				// throws.
				return Schema.Lookup(SchemaGuid);
			}
			catch (Exception)
			{
			}
			return null;
		}

		public Schema GetOrCreateSchema()
		{
			try
			{
				// Looks the schema up first, because a schema with a given GUID can be built only
				// once per session.
				Schema schema = Schema.Lookup(SchemaGuid);
				if (schema == null)
				{
					schema = CreateSchema();
				}
				return schema;
			}
			catch (Exception)
			{
			}
			return null;
		}

		public Entity GetSchemaSingleDataSorageEntity(Document doc)
		{
			// Creates the schema if needed before reading the entity; returns null when no schema
			// could be found or created.
			var schema = GetOrCreateSchema();
			if (schema != null)
			{
				return DataStorageUtils.GetSchemaEntity(doc, schema);
			}
			return null;
		}
	}
}
