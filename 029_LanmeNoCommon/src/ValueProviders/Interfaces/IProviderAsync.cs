/*
 * Asynchronous form of a parameterless provider, delivering the value through a Task.
 */
using System.Threading.Tasks;

namespace LanmeNo.Common.ValueProviders.Interfaces;

public interface IProviderAsync<T>
{
    Task<T> Provide();
}
