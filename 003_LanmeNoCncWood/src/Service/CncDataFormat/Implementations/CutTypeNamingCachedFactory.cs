/*
 * Builds the cut-type name provider the BTL writer uses for a configuration, once per configuration:
 * the default naming table, named in the Default mode (the configuration holds no naming choice).
 */
using System.Collections.Generic;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.ExporterConfiguration.CutsNaming;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations
{
    public class CutTypeNamingCachedFactory
    {
        private readonly ICutTypeNamingsProvider _namingsProvider = new CutTypeNamingsDefaultProviderBTL();
        private readonly Dictionary<FrameAnalyzerConfiguration, ICutTypeNameByCodeProvider> _cache = new Dictionary<FrameAnalyzerConfiguration, ICutTypeNameByCodeProvider>();
        private ICutTypeNameByCodeProvider _withoutConfig;

        public ICutTypeNameByCodeProvider Construct(FrameAnalyzerConfiguration config)
        {
            if (config == null)
            {
                return _withoutConfig ??= new CutTypeNameByCodeProviderBTL(_namingsProvider.Provide(), CutTypeNamingType.Default);
            }

            if (!_cache.TryGetValue(config, out var provider))
            {
                provider = new CutTypeNameByCodeProviderBTL(_namingsProvider.Provide(), CutTypeNamingType.Default);
                _cache.Add(config, provider);
            }

            return provider;
        }
    }
}
