/*
 * Contract for a named permission entry with a mutable allowed flag.
 */
namespace LanmeNo.Common.Authorization
{
    public interface IPermission
    {
        string Name { get; set; }
        bool Allowed { get; set; }
    }
}
