/*
 * A data storage element with its hip/valley entity and the value read from that entity. Written from its
 * callers (HipValleyInserterForMultiRoofs, HipValleyPeristance, HipValleyInsertedData).
 */
using LanmeNo.ElementUtils.PersistanceUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class DataStorageAndEntityAndValue<T>
    {
        public DataStorageAndEntity StorageAndEntity { get; set; }

        public T Value { get; set; }

        public DataStorageAndEntityAndValue(DataStorageAndEntity storageAndEntity, T value)
        {
            StorageAndEntity = storageAndEntity;
            Value = value;
        }
    }
}
