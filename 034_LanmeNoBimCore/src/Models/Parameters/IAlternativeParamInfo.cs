/*
 * One entry standing for several parameters that show the same thing (see AlternativeParamInfoHelper).
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.BimElement;

namespace LanmeNo.BimCore.Models.Parameters
{
    public interface IAlternativeParamInfo : IParamInfo
    {
        List<IParamInfo> Alternatives { get; }
        /// <summary>The first alternative the element has; the first alternative when it has none.</summary>
        IParamInfo GetParameter(IBimElement item);
    }
}
