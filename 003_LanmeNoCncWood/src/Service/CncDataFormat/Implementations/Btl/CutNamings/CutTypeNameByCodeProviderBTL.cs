/*
 * Resolves a cut-type code to a display name through a dictionary that is built once, at
 * construction, from the naming rules and the naming mode; any code that is not in it gets "Cut".
 */
using LanmeNo.CncWood.ExporterConfiguration.CutsNaming;
using LanmeNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings
{
    public class CutTypeNameByCodeProviderBTL : ICutTypeNameByCodeProvider
    {

        private Dictionary<string, string>? _cutTypeNamesDic;
        public CutTypeNameByCodeProviderBTL(List<CutTypeNaming>? namings, CutTypeNamingType namingType)
        {
            this._cutTypeNamesDic = namings?.ToCutTypeNamingDictionary(namingType);
        }

        /// <summary>
        /// Provides the name of a cut type by looking up its code in the naming dictionary.
        /// </summary>
        /// <param name="code">The cut type code to find a name for.</param>
        public string Provide(string code)
        {
            try
            {
                // With no namings given, the dictionary is null and this line throws, as it does
                // for a null code; the catch turns either case into "Cut".
                return _cutTypeNamesDic!.ContainsKey(code) ? _cutTypeNamesDic![code] : "Cut";
            }
            catch {  }
            return "Cut";
        }

    }
}
