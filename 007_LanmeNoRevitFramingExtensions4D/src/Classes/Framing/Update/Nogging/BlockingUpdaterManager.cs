/*
 * Declares a stateless class whose only member is an empty constructor.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class BlockingUpdaterManager
    {
        public BlockingUpdaterManager()
        {

        }
    }
}
