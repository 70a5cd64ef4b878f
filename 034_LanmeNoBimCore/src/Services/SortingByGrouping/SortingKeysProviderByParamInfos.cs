/*
 * Turns an ordered list of parameter infos with sort directions into sorting key providers, one
 * per entry and in the same order. Each provider takes its name, id and element value provider
 * from the info, and its formatter from the injected formatter provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using LanmeNo.Common.Grouping;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities.Comparers;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.SortingByGrouping
{
    public class SortingKeysProviderByParamInfos
    {
        private IValueProvider<IParamInfo, IValueProvider<object, object>> _keyValueFormatterProvider;

        public SortingKeysProviderByParamInfos(
            IValueProvider<IParamInfo, IValueProvider<object, object>> keyValueFormatterProvider
        )
        {
            _keyValueFormatterProvider = keyValueFormatterProvider;
        }

        public IEnumerable<ISortingKeyProvider<IBimElement>>
            Provide(IEnumerable<Tuple<IParamInfo, SortOrder>> parameters)
        {
            // Null or empty input yields a single empty key provider instead of nothing, so the
            // result always holds at least one provider. The sequence is lazy and enumerates
            // parameters twice.
            if (parameters?.Any() == true)
            {
                foreach (Tuple<IParamInfo, SortOrder> p in parameters)
                {
                    yield return new ParamInfoSortingKeyProvider(
                        p.Item1.NameSource, p.Item1.Uid, p.Item1.ParameterProvider, p.Item2
                    )
                    {
                        KeyValueFormatter = _keyValueFormatterProvider.Provide(p.Item1)
                    };
                }
            }
            else
            {
                yield return new EmptyGenericSortingKeyProvider<IBimElement>();
            }
        }
    }
}
