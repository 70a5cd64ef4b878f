/*
 * Creates or updates the studs of one frame.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public interface IStudsUpdater
    {
        void UpdateStuds();
    }
}
