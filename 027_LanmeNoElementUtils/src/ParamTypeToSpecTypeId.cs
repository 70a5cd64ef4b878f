/*
 * Resolves a text type name to a Revit ForgeTypeId and caches the result per name.
 * GetForgeIdObject trims the name and checks a static dictionary. On a miss, GetObject uses
 * reflection to search a fixed list of Revit identifier classes across every loaded assembly for a
 * matching public static property. If no property matches, the name itself is wrapped as the id.
 * The resolved value is then stored so later calls skip the reflection search.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public class ParamTypeToSpecTypeId
    {
        /// <summary>
        /// 將參數型別名稱：getype +文字轉換成 SpecTypeId 物件
        /// </summary>
        /// <param name="paramTypeName">參數型別名稱</param>
        /// <returns>SpecTypeId 物件</returns>
        private static Dictionary<string, ForgeTypeId> _specTypes = new Dictionary<string, ForgeTypeId>();
        public static ForgeTypeId GetForgeIdObject(string paramTypeName)
        {
            if (paramTypeName != null)
            {
                paramTypeName = paramTypeName.Trim();
            }

            ForgeTypeId ftype = null;

            // The cache key is the trimmed name with case kept, so " Length " and "Length" share
            // one entry, while "length" gets its own entry even though the case-insensitive search
            // below resolves it to the same property.
            if (_specTypes.ContainsKey(paramTypeName))
            {
                ftype = _specTypes[paramTypeName];
            }
            else
            {
                ftype = GetObject(paramTypeName);
                // The resolved value is stored only on a miss, so a key is never added twice.
                if(paramTypeName != null)
                {
                    _specTypes.Add(paramTypeName, ftype);
                }
            }
            return ftype;
        }

        private static ForgeTypeId GetObject(string paramTypeName)
        {
            // 如果參數型別名稱為 "INVALID"，則回傳一個新的 SpecTypeId 物件
            if (paramTypeName.ToUpper() == "INVALID")
            {
                // "invalid" in any letter case gives an empty ForgeTypeId rather than a lookup.
                return new ForgeTypeId();
            }

            // The order matters because the first class holding a matching property wins. The "+"
            // form is how reflection names a nested type.
            string[] ClassNames = new string[]
            {
                "Autodesk.Revit.DB.SpecTypeId",
                "Autodesk.Revit.DB.SpecTypeId+Boolean",
                "Autodesk.Revit.DB.SpecTypeId+Int",
                "Autodesk.Revit.DB.SpecTypeId+Reference",
                "Autodesk.Revit.DB.SpecTypeId+String",
                "Autodesk.Revit.DB.GroupTypeId",
            };

            foreach (string className in ClassNames)
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var type = asm.GetType(className);
                    if (type != null)
                    {
                        if (type.GetProperty(paramTypeName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase) != null)
                        {
                            // If the property's value is not a ForgeTypeId, the name itself
                            // becomes the id.
                            return (type.GetProperty(paramTypeName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase).GetValue(null, null) as ForgeTypeId) ?? new ForgeTypeId(paramTypeName);
                        }
                    }
                }
            }

            // An unmatched name is kept as the raw type id string instead of producing null.
            return new ForgeTypeId(paramTypeName);
        }
    }
}
