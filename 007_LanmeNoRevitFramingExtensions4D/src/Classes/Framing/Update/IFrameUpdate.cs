/*
 * What brings a frame's members up to date: the full framing updater, or a short updater of one kind
 * of member. Update gives false when the frame could not be updated.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public interface IFrameUpdate
    {
        bool Update(TotalFrame frame);
    }
}
