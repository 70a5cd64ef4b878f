// Stands in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Schema: the schemas built in this session,
// found by GUID. The stand-in has no add-in identity: read and write access are always granted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Unlike Revit, where a Vendor or Application access level lets only the add-in with the
    /// matching vendor id or application GUID read or write the schema's entities, this stub
    /// ignores the stored access levels.
    /// </summary>
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registry = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields;

        internal Schema(SchemaBuilder builder)
        {
            GUID = builder.SchemaGuid;
            SchemaName = builder.Name;
            VendorId = builder.VendorId;
            Documentation = builder.Documentation;
            ApplicationGUID = builder.ApplicationGuid;
            ReadAccessLevel = builder.ReadAccess;
            WriteAccessLevel = builder.WriteAccess;
            _fields = builder.Fields.Select(f => new Field(this, f)).ToList();
        }

        public Guid GUID { get; }

        public string SchemaName { get; }

        public string VendorId { get; }

        public string Documentation { get; }

        public Guid ApplicationGUID { get; }

        public AccessLevel ReadAccessLevel { get; }

        public AccessLevel WriteAccessLevel { get; }

        public bool IsValidObject => Lookup(GUID) == this;

        public static Schema Lookup(Guid guid)
        {
            lock (Registry) return Registry.TryGetValue(guid, out Schema schema) ? schema : null;
        }

        public static IList<Schema> ListSchemas()
        {
            lock (Registry) return Registry.Values.ToList();
        }

        public Field GetField(string fieldName) => _fields.FirstOrDefault(f => f.FieldName == fieldName);

        public IList<Field> ListFields() => _fields.ToList();

        public bool ReadAccessGranted() => true;

        public bool WriteAccessGranted() => true;

        internal static Schema Register(Schema schema)
        {
            lock (Registry)
            {
                if (Registry.ContainsKey(schema.GUID))
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("A schema with this GUID already exists.");
                Registry[schema.GUID] = schema;
            }
            return schema;
        }

        internal static void Erase(Schema schema)
        {
            lock (Registry) Registry.Remove(schema.GUID);
        }
    }
}
