/*
 * Copies from a source to a target and reports success as a bool.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ValueCopier
{
    public interface IValueCopier<From, To>
    {
        bool Copy(From from, To to);
    }
}
