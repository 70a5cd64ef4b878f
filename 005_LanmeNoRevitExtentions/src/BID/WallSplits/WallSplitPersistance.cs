/*
 * Stores and reads a wall's split information in Revit extensible storage, using one schema
 * identified by the GUID in WallSplitsGlobalParameters. Writing goes through SetSchemaEntity,
 * which looks up the schema or builds it with two fields: a numeric version and an XML string
 * holding the serialized WallEndsSplits dictionary. Reading finds the schema for the wall through
 * SchemaUtils and deserializes the XML back. It returns null when there is no schema or no valid
 * entity. In the Revit API, SetEntity and DeleteEntity need an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.BID.WallSplits
{
	public class WallSplitPersistance
	{
		#region persistance
		public static void SetWallSplitsInformation(Wall wall, WallSplitPersitInformation information)
		{
			SetSchemaEntity(wall, information);
		}

		/// <summary>
		/// get wall wpittting infromation
		/// </summary>
		public static WallSplitPersitInformation GetWallSplitsInformation(Wall wall)
		{
			WallSplitPersitInformation informationret = new WallSplitPersitInformation();

			Schema schema = SchemaUtils.GetSchemaByNameAndValidEntityByElements(WallSplitsGlobalParameters.SchemaName, new List<Element> { wall });
			if (schema != null)
			{
				Entity entity = wall.GetEntity(schema);
				if (entity.IsValid())
				{
					// Field names and the General unit must match those used in SetSchemaEntity
					// and CreateSchema.
					informationret.SchemaVersion = entity.Get<double>("SchemaVersion", UnitTypeId.General);
					informationret.WallEndsSplits = Serializer.DeserializeXml(entity.Get<string>("WallEndsSplits"), typeof(SerializableDictionary<WallEndType,WallSplitPersitInfo>), true) as SerializableDictionary<WallEndType,WallSplitPersitInfo>;

					return informationret;
				}
			}
			// Null, not an empty object, means the wall has no stored information.
			return null;
		}

		public static void DeleteWallSplitsInformation(Wall wall)
		{
			try
			{
				Schema schema = SchemaUtils.GetSchemaByNameAndValidEntityByElements(WallSplitsGlobalParameters.SchemaName, new List<Element> { wall });
				if (schema != null)
				{
					wall.DeleteEntity(schema);
				}
			}
			catch { throw; }
		}

		public static void SetSchemaEntity(Wall wall, WallSplitPersitInformation information)
		{
			Schema schema = CreateAccesSchema(WallSplitsGlobalParameters.SchemaName, new Guid(WallSplitsGlobalParameters.SchemaGuid), information);
			if (schema != null)
			{
				// A new entity replaces any existing entity of this schema on the wall, so both
				// fields are rewritten on every call.
				Entity entity = new Entity(schema);
				entity.Set("SchemaVersion", information.SchemaVersion, UnitTypeId.General);
				entity.Set("WallEndsSplits", Serializer.SerializeXml(information.WallEndsSplits));
				wall.SetEntity(entity);
			}
		}

		public static Schema CreateAccesSchema(string schemaName, Guid guid, WallSplitPersitInformation information)
		{
			// Lookup returns a schema already registered in the session for this GUID, so a new
			// one is built only when the lookup finds none.
			Schema result = Schema.Lookup(guid);
			if (result == null)
			{
				result = CreateSchema(schemaName, guid, information);
			}
			return result;
		}

		public static Schema CreateSchema(string SchemaName, Guid guid, WallSplitPersitInformation information)
		{
			// In Revit a schema's layout is fixed for its GUID, so entities already written depend
			// on these field names and types staying as they are.
			SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
			schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
			schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
			schemaBuilder.SetVendorId("AGAC");
			schemaBuilder.AddSimpleField("SchemaVersion", typeof(double)).SetSpec(SpecTypeId.Number);
			schemaBuilder.AddSimpleField("WallEndsSplits", typeof(string));
			schemaBuilder.SetSchemaName(SchemaName);

			return schemaBuilder.Finish();
		}

		#endregion

	}
}
