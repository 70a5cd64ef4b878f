/*
 * Turns placement data into a storable SleeperInsertionInfo by reading element and face
 * identifiers and wrapping the curve in serializable form.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO;
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance
{
    public class SleeperInsertionInfoFromDataProvider : IValueProvider<InsertedSleeperData,SleeperInsertionInfo>
    {
        public SleeperInsertionInfo Provide(InsertedSleeperData insertionData)
        {
            // A missing host or face leaves the roof or face id null, but Sleeper and its Symbol
            // are read without null checks, so both must be set.
            return new SleeperInsertionInfo()
            {
                RoofGuid= insertionData.HostModel?.HostModel?.HostElement?.UniqueId,
                FaceReferenceGuid= insertionData.HostModel?.HostModel?.SelectedFace?.FaceI?.StableRepresentationGuid,
                SleeperSymbolGuid= insertionData.Sleeper.Symbol.UniqueId,
                LC = new SerializableCurveGeneral()
                {
                    SerializableCurve = SerializableCurveFactory.Create(insertionData.LC)
                }
            };
        }
    }
}
