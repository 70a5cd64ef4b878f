/*
 * The side of an opening a frame module stands on; undefined for modules that are not on one side.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    public enum FrameModuleSide
    {
        Undefined,
        Left,
        Right
    }
}
