/*
 * Creates or updates one kind of an opening's members (its top or bottom trimmers). It stands in
 * the trimmer updaters' namespace, so their IUpdater is this one and not the host's document
 * updater.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public interface IUpdater
    {
        void Update();
    }
}
