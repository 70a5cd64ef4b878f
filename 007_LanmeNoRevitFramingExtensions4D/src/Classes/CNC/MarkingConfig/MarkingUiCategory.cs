/*
 * Groups marking settings by element category for display in the interface.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum MarkingUiCategory
    {
        HostFrame,
        StructuralFraming,
        StructuralFramingDetails,
        Parts,
        CltPanels,
        Nailers,
        Sheathing,
        None,
        FramesInfo,
        MaterialsInfo,
        CncFrameExport,
        CncFramingManufacturingParts,
        CncPartsManufacturingParts,
        CncCltManufacturingParts,
        CncSheathingManufacturingParts,
        CncWoodenDetailsManufacturingParts,
        // Names the CNC export's marking settings use for the same groups.
        Assemblies = HostFrame, Assembly = HostFrame,
        Members = StructuralFraming, FrameElement = StructuralFraming, LumberComponents = StructuralFraming,
        Details = StructuralFramingDetails, FrameDetail = StructuralFramingDetails,
        Panel = CltPanels, Part = Parts
    }
}
