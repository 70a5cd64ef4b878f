// Stands in for Revit's Autodesk.Revit.DB.AreaVolumeSettings: whether room volumes are computed.
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class AreaVolumeSettings
    {
        private static readonly ConditionalWeakTable<Document, AreaVolumeSettings> Settings = new ConditionalWeakTable<Document, AreaVolumeSettings>();

        public bool ComputeVolumes { get; set; }

        public static AreaVolumeSettings GetAreaVolumeSettings(Document document) => Settings.GetValue(document, d => new AreaVolumeSettings());

        public SpatialElementBoundaryLocation BoundaryLocation { get; set; } = SpatialElementBoundaryLocation.Finish;

        /// <summary>
        /// This stub ignores the type. Revit keeps a boundary location per spatial element type.
        /// </summary>
        public SpatialElementBoundaryLocation GetSpatialElementBoundaryLocation(SpatialElementType spatialElementType) => BoundaryLocation;
    }
}
