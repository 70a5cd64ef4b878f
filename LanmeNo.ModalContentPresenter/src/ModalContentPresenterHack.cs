/*
 * Creating one loads this assembly, so views that name its controls in XAML find them.
 */
namespace LanmeNo.ModalContentPresenter
{
    public class ModalContentPresenterHack
    {
    }
}
