/*
 * Checks a criteria value whatever its type, as the filters receive it.
 */
namespace LanmeNo.Common.ValueChecking {
    public interface IValueCheckForObject : IValueCheckBase<object> {
    }
}
