/*
 * Decides which parameters stand for the same thing, and joins such parameters into one entry.
 */
using System;
using System.Collections.Generic;
using LanmeNo.BimCore.ExtensionMethods;

namespace LanmeNo.BimCore.Models.Parameters
{
    public static class AlternativeParamInfoHelper
    {
        /// <summary>Joins the Uids of the parameters one entry stands for.</summary>
        public const string UidDivider = "{!}";

        /// <summary>Two different shared parameters with the same shared-parameter GUID but different built-in ids.</summary>
        public static bool IsSameButDifferentBuiltInId(IParamInfo a, IParamInfo b)
        {
            try
            {
                return !ReferenceEquals(a, b) && a.P != null && b.P != null && a.P.IsShared && b.P.IsShared
                    && a.P.GUID == b.P.GUID && a.BiP != b.BiP;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>Two different parameters (by Uid) with the same name and the same value type.</summary>
        public static bool IsSameByNameAndValueType(IParamInfo a, IParamInfo b) =>
            !ReferenceEquals(a, b) && a.Uid != b.Uid && a.Name == b.Name
            && a.GetValueTypeByStorageType() == b.GetValueTypeByStorageType();

        public static IParamInfo Create(List<IParamInfo> parameters) => new AlternativeParamInfo(parameters);
    }
}
