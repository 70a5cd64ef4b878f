namespace LanmeNo.CommonControls.UI.ViewLayoutManagement
{
    /// <summary>
    /// Switches the view of a browser between its layouts (ViewLayout) for the view model it serves.
    /// </summary>
    public interface IViewLayoutManager
    {
        IViewLayoutViewModel ViewLayoutVM { get; set; }

        void SetViewType(ViewLayout viewType);
    }
}
