/*
 * Whether bridging noggings run long (through the studs) or short (between them).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum NoggingBridgingMode
    {
        Short,
        Long
    }
}
