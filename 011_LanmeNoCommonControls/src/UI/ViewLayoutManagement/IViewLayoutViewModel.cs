namespace LanmeNo.CommonControls.UI.ViewLayoutManagement
{
    /// <summary>
    /// A view model whose items an IViewLayoutManager lays out.
    /// </summary>
    public interface IViewLayoutViewModel
    {
    }
}
