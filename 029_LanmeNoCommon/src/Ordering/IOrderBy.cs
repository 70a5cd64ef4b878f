/*
 * Named ordering that takes items and returns them reordered.
 */
namespace LanmeNo.Common.Ordering {
    public interface IOrderBy<T> {
        string Name { get; set; }
        string Guid { get; set; }
        T Order(T items);
    }
}
