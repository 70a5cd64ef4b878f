/*
 * Declares an empty class whose parameterless constructor does nothing.
 */
namespace LanmeNo.BimCore
{
    public class BimCorePreload
    {
        public BimCorePreload()
        {
        }
    }
}
