/*
 * The wrap panel the styled panels build on: lays its children out left to right and starts a new
 * line where the next child no longer fits.
 */
namespace Ac.WpfControls.Panels
{
    public class WrapPanel : System.Windows.Controls.WrapPanel
    {
    }
}
