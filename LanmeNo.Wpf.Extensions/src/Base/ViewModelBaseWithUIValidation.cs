/*
 * Base of view models bound to validated forms: raises PropertyChanged for the properties its
 * subclasses set, and Close when the view model asks its view to close (see ViewModelBase). The
 * validation errors its view reports stand in _uiErrors; a form's commands run while it is empty.
 */
namespace LanmeNo.Wpf.Extensions.Base
{
    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
        protected readonly System.Collections.Generic.List<object> _uiErrors = new System.Collections.Generic.List<object>();
    }
}
