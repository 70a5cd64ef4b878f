/*
 * A range with a mutable numeric start and end, which the range manager reads and rewrites in
 * place.
 */
namespace LanmeNo.CollectionExtensions.RangedCollection
{
    public interface IRangeCollectionItem
    {
        double From { get; set; }
        double To { get; set; }
    }
}
