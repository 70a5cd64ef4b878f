// Stands in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Entity: the values of a schema's fields.
// Values are kept as given (the stand-in converts no units); an element keeps its own copy on SetEntity,
// so a later read gives back what was written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity() { }

        public Entity(Schema schema) { Schema = schema; }

        public Entity(Guid schemaGuid) : this(Schema.Lookup(schemaGuid)) { }

        public Schema Schema { get; }

        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;

        /// <summary>
        /// Always true in this stub, while Revit's IsValidObject turns false once the entity is no
        /// longer usable.
        /// </summary>
        public bool IsValidObject => true;

        public bool IsValid() => Schema != null;

        /// <summary>
        /// The field's spec is never checked here, while Revit throws when a field whose spec needs
        /// units is read through an overload that gives no unit.
        /// </summary>
        public T Get<T>(string fieldName) => Get<T>(FieldOf(fieldName));

        public T Get<T>(Field field)
        {
            Check(field, typeof(T));
            if (_values.TryGetValue(field.FieldName, out object value)) return (T)CopyOf(field, value);
            if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
            if (typeof(T) == typeof(ElementId)) return (T)(object)ElementId.InvalidElementId;
            if (typeof(T) == typeof(Entity)) return (T)(object)new Entity();
            if (field.ContainerType != ContainerType.Simple) return (T)CopyOf(field, null);
            return default;
        }

        public T Get<T>(string fieldName, ForgeTypeId unitTypeId) => Get<T>(fieldName);

        public T Get<T>(Field field, ForgeTypeId unitTypeId) => Get<T>(field);

        /// <summary>
        /// The field's spec is not checked here either, while Revit refuses to write a field whose
        /// spec needs units through an overload that gives no unit.
        /// </summary>
        public void Set<T>(string fieldName, T value) => Set(FieldOf(fieldName), value);

        public void Set<T>(Field field, T value)
        {
            // A sub-entity is not checked against the field's SubSchemaGUID here, while Revit
            // refuses an entity whose schema is not the field's sub-schema.
            Check(field, typeof(T));
            if (value == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(value));
            _values[field.FieldName] = CopyOf(field, value);
        }

        public void Set<T>(string fieldName, T value, ForgeTypeId unitTypeId) => Set(fieldName, value);

        public void Set<T>(Field field, T value, ForgeTypeId unitTypeId) => Set(field, value);

        public void Clear(string fieldName) => _values.Remove(FieldOf(fieldName).FieldName);

        public void Clear(Field field) => _values.Remove(field.FieldName);

        internal Entity Copy()
        {
            Entity copy = new Entity(Schema);
            foreach (KeyValuePair<string, object> pair in _values)
                copy._values[pair.Key] = CopyOf(Schema.GetField(pair.Key), pair.Value);
            return copy;
        }

        private Field FieldOf(string fieldName)
        {
            if (Schema == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The entity is not valid.");
            return Schema.GetField(fieldName) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The schema has no field " + fieldName + ".");
        }

        // The value's type must be the field's: the type itself, IList<type> for an array, IDictionary<key, type> for a map.
        private void Check(Field field, Type valueType)
        {
            if (Schema == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The entity is not valid.");
            if (field == null || field.Schema.GUID != Schema.GUID) throw new Autodesk.Revit.Exceptions.ArgumentException("The field does not belong to the entity's schema.");
            Type expected = field.ContainerType == ContainerType.Simple ? field.ValueType
                : field.ContainerType == ContainerType.Array ? typeof(IList<>).MakeGenericType(field.ValueType)
                : typeof(IDictionary<,>).MakeGenericType(field.KeyType, field.ValueType);
            if (valueType != expected) throw new Autodesk.Revit.Exceptions.ArgumentException("The value type does not match the field " + field.FieldName + ".");
        }

        // Arrays and maps are copied so that the caller's collection and the stored one stay apart.
        private static object CopyOf(Field field, object value)
        {
            switch (field.ContainerType)
            {
                case ContainerType.Array:
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
                    foreach (object item in (IEnumerable)value ?? Array.Empty<object>()) list.Add(item is Entity e ? e.Copy() : item);
                    return list;
                case ContainerType.Map:
                    IDictionary map = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
                    if (value is IDictionary source)
                        foreach (DictionaryEntry pair in source) map[pair.Key] = pair.Value is Entity e ? e.Copy() : pair.Value;
                    return map;
                default:
                    return value is Entity entity ? entity.Copy() : value;
            }
        }
    }
}
