/*
 * Checks a value and keeps a message describing the check.
 */
namespace LanmeNo.Common.ValueChecking {
    public interface IValueCheckBase<T> {
        string CheckMessage { get; set; }
        bool CheckValue(T val);
    }
}
