/*
 * Creating an instance loads this assembly, so that the views of the windows that follow can find
 * the styles and controls it holds.
 */
namespace LanmeNo.CommonControls
{
    public class CommonControlsHack
    {
    }
}
