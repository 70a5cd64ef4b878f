/*
 * Plain record of one placed sleeper's roof, face and type identifiers, plus its curve in
 * serializable form, for storage.
 */
using LanmeNo.ElementUtils.StorageClasses;

namespace  LanmeNo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance
{
    public class SleeperInsertionInfo
    {
        public string RoofGuid { get; set; }
        public string FaceReferenceGuid { get; set; }
        public string SleeperSymbolGuid { get; set; }
        public SerializableCurveGeneral LC { get; set; }
    }
}
