/*
 * Places the studs of one frame. Placing and updating are the same run here (the stud updater
 * creates the studs it does not find), so a creator is a stud updater.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public interface IStudsCreator : IStudsUpdater
    {
    }
}
