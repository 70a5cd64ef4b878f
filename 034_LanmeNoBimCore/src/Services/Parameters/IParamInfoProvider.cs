/*
 * Builds the descriptor of a parameter read from a given source.
 */
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters;

public interface IParamInfoProvider : IValueProvider<ParamInfoProviderArgs, IParamInfo>
{
}
