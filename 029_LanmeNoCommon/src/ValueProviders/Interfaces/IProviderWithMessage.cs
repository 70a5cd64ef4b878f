/*
 * Parameterless provider that also carries a readable and writable text message.
 */
namespace LanmeNo.Common.ValueProviders.Interfaces;

public interface IProviderWithMessage<T> : IProvider<T>
{
    string Message { get; set; }
}
