/*
 * How the dialog of this view model was left; the view reads it once the dialog closes.
 */
namespace LanmeNo.Wpf.Extensions.Base
{
    public partial class ViewModelBase
    {
        /// <summary>NoResult until the view model confirms a choice.</summary>
        public ViewModelResult VmResult { get; set; }
    }
}
