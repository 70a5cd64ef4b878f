/*
 * Sets a required value and returns a result; contravariant in the input, covariant in the output.
 */
namespace LanmeNo.Common.Infrastructure
{
    public interface IRequiredFieldSetter<in requiredT, out TResult>
    {
        TResult Set(requiredT item);
    }
}
