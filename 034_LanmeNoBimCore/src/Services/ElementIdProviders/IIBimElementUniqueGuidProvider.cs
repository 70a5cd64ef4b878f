/*
 * Gives a wrapped element a key that elements standing for the same thing share.
 */
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementIdProviders
{
    public interface IIBimElementUniqueGuidProvider : IValueProvider<IBimElement, string>
    {
    }
}
