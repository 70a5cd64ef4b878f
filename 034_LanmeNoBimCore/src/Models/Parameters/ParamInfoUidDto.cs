/*
 * Holds the identifiers under which a parameter may be found and answers whether another parameter
 * or identifier list shares any of them.
 */
using LanmeNo.CollectionExtensions;

using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.Models.Parameters;

public class ParamInfoUidDto
{
    /// <summary>
    /// Могут быть созданы альтернативные параметра. Они сохранятются в одно свойство с разделителем UidDivider. Пример: b76fe1e5-b298-4a65-a02b-dab353d2299e{!}9dee9111-b5aa-4961-8ae2-f487831faece или дубликат: ac66f68d-ab6b-41a2-ab3b-03f86ef44fba.Duplicate1{!}ffa71694-9b00-41e7-ae2c-19d7b255f775.Duplicate2
    /// </summary>
    public List<string> PossibleUids { get; set; } = new List<string>();
    /// <summary>
    /// Instances are made only through the Create overloads; a null list becomes an empty one.
    /// </summary>
    private ParamInfoUidDto() { }
    private ParamInfoUidDto(List<string> uids)
    {
        PossibleUids = uids ?? new List<string>();
    }

    public static ParamInfoUidDto Create(string uid) => new ParamInfoUidDto(new List<string>() { uid });
    public static ParamInfoUidDto Create(params string[] uid) => new ParamInfoUidDto(uid.ToList());
    public static ParamInfoUidDto Create(List<string> uids) => new ParamInfoUidDto(uids);
    /// <summary>
    /// Takes every identifier that GetAllUniqueIdentifiers reports for the parameter.
    /// </summary>
    public static ParamInfoUidDto Create(IParamInfo paramInfo) => new ParamInfoUidDto(paramInfo.GetAllUniqueIdentifiers());
    public bool Contains(IParamInfo paramInfo) => Contains(paramInfo?.GetAllUniqueIdentifiers());
    public bool Contains(List<string> allUniqueIdentifiers)
    {
        // An empty identifier list never matches. Otherwise a single exact, case-sensitive
        // equality between any stored and any given identifier is enough.
        if (allUniqueIdentifiers.IsEmpty())
            return false;
        return PossibleUids.Any(uid => allUniqueIdentifiers.Any(x => x == uid));
    }
}
