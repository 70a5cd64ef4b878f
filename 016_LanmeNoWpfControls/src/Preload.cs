/*
 * Creating one loads this assembly, so its controls are ready before the first window needs them.
 */
namespace LanmeNo.Wpf.Controls
{
    public class Preload
    {
    }
}
