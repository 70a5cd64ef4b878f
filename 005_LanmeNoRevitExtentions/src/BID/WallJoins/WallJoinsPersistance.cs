/*
 * Reads and writes a wall's WallEnds through one entity with two fields, the number "Ver" and the
 * XML text "WallEnds". Reading finds the schema by name and rebuilds WallEnds from both fields;
 * writing builds a new entity and sets it on the wall, creating the schema from SchemaGuid when it
 * isn't yet available. Both methods must use the same field names and types; a changed name stops
 * walls stored earlier from being read.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// Keeps a wall's joins information (WallEnds: what was done at each of its ends) in an
    /// extensible-storage entity on the wall, the ends as XML text, as WallSplitPersistance does
    /// for wall splits.
    /// </summary>
    public static class WallJoinsPersistance
    {
        public const string SchemaName = "tools4Revit_WallJoinsSchema";
        public static string SchemaGuid = "7C2E1E4B-5D0A-4F3B-9A61-2B8D7E3F41C6";

        /// <summary>The wall's joins information, or null when none was kept on it.</summary>
        public static WallEnds GetWallJoinInformation(Wall wall)
        {
            Schema schema = SchemaUtils.GetSchemaByNameAndValidEntityByElements(SchemaName, new List<Element> { wall });
            if (schema != null)
            {
                Entity entity = wall.GetEntity(schema);
                // An invalid entity means the wall carries no entity of this schema, which is
                // reported as null.
                if (entity.IsValid())
                {
                    WallEnds info = new WallEnds(wall);
                    info.Ver = entity.Get<double>("Ver", UnitTypeId.General);
                    info.wallEnds = Serializer.DeserializeXml(entity.Get<string>("WallEnds"), typeof(SerializableDictionary<WallEndType, WallEndInformation>), true) as SerializableDictionary<WallEndType, WallEndInformation>;
                    return info;
                }
            }
            return null;
        }

        public static void SetWallJoinInformation(Wall wall, WallEnds information)
        {
            // Schema.Lookup gives null when the schema isn't loaded, so the schema is built once
            // here.
            Schema schema = Schema.Lookup(new Guid(SchemaGuid)) ?? CreateSchema();
            Entity entity = new Entity(schema);
            entity.Set("Ver", information.Ver, UnitTypeId.General);
            // A null dictionary is written as an empty one, so the field always holds a serialized
            // dictionary.
            entity.Set("WallEnds", Serializer.SerializeXml(information.wallEnds ?? new SerializableDictionary<WallEndType, WallEndInformation>()));
            // Revit allows SetEntity only inside an open transaction, so the caller must have one
            // open.
            wall.SetEntity(entity);
        }

        private static Schema CreateSchema()
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(new Guid(SchemaGuid));
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId("AGAC");
            // A double field needs a spec; Number pairs with the UnitTypeId.General used to get
            // and set Ver.
            schemaBuilder.AddSimpleField("Ver", typeof(double)).SetSpec(SpecTypeId.Number);
            schemaBuilder.AddSimpleField("WallEnds", typeof(string));
            schemaBuilder.SetSchemaName(SchemaName);
            return schemaBuilder.Finish();
        }
    }
}
