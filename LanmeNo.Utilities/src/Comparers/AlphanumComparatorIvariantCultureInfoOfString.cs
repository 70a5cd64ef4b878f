/*
 * The natural-order text comparer for plain strings, usable without a type argument.
 */
namespace LanmeNo.Utilities.Comparers
{
    public class AlphanumComparatorIvariantCultureInfo : AlphanumComparatorIvariantCultureInfo<string>
    {
    }
}
