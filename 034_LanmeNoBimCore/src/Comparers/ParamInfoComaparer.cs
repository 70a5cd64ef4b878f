/*
 * Takes two parameter descriptions as the same parameter when their Uids are equal.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.Parameters;

namespace LanmeNo.BimCore.Comparers
{
    public class ParamInfoComaparer : IEqualityComparer<IParamInfo>
    {
        public bool Equals(IParamInfo x, IParamInfo y)
        {
            if (ReferenceEquals(x, y))
                return true;
            return x != null && y != null && x.Uid == y.Uid;
        }

        public int GetHashCode(IParamInfo obj) => obj?.Uid?.GetHashCode() ?? 0;
    }
}
