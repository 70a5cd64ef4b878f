/*
 * Creating one loads this assembly, so its types are ready before the first window needs them.
 */
namespace LanmeNo.Wpf.Common
{
    public class Preload
    {
    }
}
