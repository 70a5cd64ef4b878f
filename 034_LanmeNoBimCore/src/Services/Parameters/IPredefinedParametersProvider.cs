/*
 * Provides a fixed list of parameter descriptors.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters;

public interface IPredefinedParametersProvider : IProvider<IEnumerable<IParamInfo>>
{
}
