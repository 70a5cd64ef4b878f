/*
 * Base of view models bound to validated forms: raises PropertyChanged for the properties its
 * subclasses set, and Close when the view model asks its view to close (see ViewModelBase).
 */
namespace LanmeNo.Wpf.Extensions.Base
{
    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
    }
}
