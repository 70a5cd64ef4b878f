/*
 * A content control that views wrap around the content a loading adorner covers; it shows its
 * content as any content control does.
 */
using System.Windows.Controls;

namespace LanmeNo.ModalContentPresenter
{
    public class AdornedControl : ContentControl
    {
    }
}
