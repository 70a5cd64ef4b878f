/*
 * Describes, element by element and only as they are asked for, the parameters of the given
 * elements: those of the element itself, of its type and of its family, each described with the
 * source it is read from. With checkStorageType, parameters that hold no value are left out;
 * without includeFamilyParameters, the family's parameters are. The same parameter comes once for
 * every element that has it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class ElementsParametersInfoProviderLazy : IValueProvider<IEnumerable<IBimElement>, IEnumerable<IParamInfo>>
    {
        private readonly IParamInfoProvider _paramInfoProvider;
        private readonly IElementParametersProvider _instanceParametersProvider;
        private readonly IElementParametersProvider _typeParametersProvider;
        private readonly IElementParametersProvider _familyParametersProvider;
        private readonly bool _checkStorageType;
        private readonly bool _includeFamilyParameters;

        public ElementsParametersInfoProviderLazy(IParamInfoProvider paramInfoProvider,
            IElementParametersProvider instanceParametersProvider,
            IElementParametersProvider typeParametersProvider,
            IElementParametersProvider familyParametersProvider,
            bool checkStorageType,
            bool includeFamilyParameters = true)
        {
            _paramInfoProvider = paramInfoProvider;
            _instanceParametersProvider = instanceParametersProvider;
            _typeParametersProvider = typeParametersProvider;
            _familyParametersProvider = familyParametersProvider;
            _checkStorageType = checkStorageType;
            _includeFamilyParameters = includeFamilyParameters;
        }

        public IEnumerable<IParamInfo> Provide(IEnumerable<IBimElement> elements)
        {
            foreach (var element in (elements ?? Enumerable.Empty<IBimElement>()).Where(x => x?.E != null))
            {
                foreach (var info in Describe(_instanceParametersProvider?.Provide(element.E), ParameterSource.Instance))
                    yield return info;
                foreach (var info in Describe(_typeParametersProvider?.Provide(element.E), ParameterSource.Type))
                    yield return info;
                if (_includeFamilyParameters)
                {
                    foreach (var info in Describe(_familyParametersProvider?.Provide(element.E), ParameterSource.Family))
                        yield return info;
                }
            }
        }

        private IEnumerable<IParamInfo> Describe(IEnumerable<Parameter> parameters, ParameterSource source)
        {
            foreach (var parameter in parameters ?? Enumerable.Empty<Parameter>())
            {
                if (parameter == null || (_checkStorageType && parameter.StorageType == StorageType.None))
                    continue;

                var info = _paramInfoProvider.Provide(new ParamInfoProviderArgs(parameter, source));
                if (info != null)
                    yield return info;
            }
        }
    }
}
