/*
 * Creates or updates the top cripples of one opening (over its header).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    public interface ITopCrippleUpdater
    {
        void CreateUpdateTopCripples(bool headerFrameExists);
    }
}
