/*
 * An item of a pick list: identified by its GUID, with the flag the list's check box binds to.
 */
namespace LanmeNo.Wpf.Extensions.Base
{
    public interface ISelectedItemVM
    {
        string GUID { get; set; }
        bool IsSelected { get; set; }
    }
}
