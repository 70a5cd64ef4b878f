/*
 * How a dialog's view model was left: closed without a choice, confirmed, or confirmed to take each
 * element's configuration from its parameter.
 */
namespace LanmeNo.Wpf.Extensions.Base
{
    public enum ViewModelResult
    {
        NoResult,
        Ok,
        ByConfigParameter
    }
}
