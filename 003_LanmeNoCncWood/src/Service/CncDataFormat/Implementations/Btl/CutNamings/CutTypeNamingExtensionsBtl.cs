/*
 * Flattens the naming rules into a dictionary from code to name for the chosen mode. Before its
 * first '-', a rule code may list several prefixes joined by '/'. Each prefix becomes its own key,
 * joined to the text after that '-', so "A/B-C" yields "A-C" and "B-C".
 */
using LanmeNo.CncWood.ExporterConfiguration.CutsNaming;
using System;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings
{
    public static class CutTypeNamingExtensionsBtl
    {
        public static Dictionary<string, string> ToCutTypeNamingDictionary(this List<CutTypeNaming> namings, CutTypeNamingType namingType)
        {
            var dictionary = new Dictionary<string, string>();
            // A failure, such as a code with no '-', ends the loop, and the keys already added are
            // returned.
            try
            {
				foreach (var naming in namings)
				{
					string[] praseCodes = naming.Code.Split('-');
					foreach (var firstCode in praseCodes[0].Split('/'))
					{
                        string code = firstCode + '-' + praseCodes[1];
						// The first rule to claim a key keeps it.
						if (!dictionary.ContainsKey(code))
						{
							string name = naming.DefaultName;
							switch (namingType)
							{
								case CutTypeNamingType.DDX:
									if (!string.IsNullOrWhiteSpace(naming.DdxName))
									{
										name = naming.DdxName;
									}
									break;
								case CutTypeNamingType.Custom:
									if (!string.IsNullOrWhiteSpace(naming.CustomName))
									{
										name = naming.CustomName;
									}
									break;
								default:
									break;
							}

							dictionary.Add(code, name);
						}
					}
                }
            }
            catch {  }
            return dictionary;
        }
    }
}
