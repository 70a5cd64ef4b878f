/*
 * Provides wrapped elements; each call collects them again.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    public interface IIBimElementsProvider : IProvider<IEnumerable<IBimElement>>
    {
    }
}
