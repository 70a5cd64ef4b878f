/*
 * Whether a command's window is shown as a dialog (modal) or beside the model (modeless).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public enum CommandRunMode
    {
        Modal,
        Modeless
    }
}
