/*
 * The simple filtering view. Its page is not among the sources; the configuration window only creates one
 * while it loads, so this is the plainest view: an empty user control.
 */
using System.Windows.Controls;

namespace LanmeNo.CommonControls.UI.View
{
    public class SimpleFilteringView : UserControl
    {
    }
}
