using LanmeNo.CompoundStructureExtensions.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class WallAndIntegerListExtensions
    {
        /// <summary>
        /// T joins whose walls' core layers meet each other (TJoinCrossMember.IsIntersecting), as walls
        /// joining the frame's side at one place from both faces do, become one cross join: the first of
        /// them, marked IsCrossJoin, holding all of them in CrossJoins. Other joins pass unchanged.
        /// </summary>
        public static List<WallAndInteger> CombineCrossTTypeJoins(this List<WallAndInteger> joins)
        {
            var members = joins.Select(x =>
            {
                var core = x.Wall0?.GetCoreLayer(false, false);
                return core?.Layer == null || core.CenterCurve == null ? null : new TJoinCrossMember(core.Layer.Width, core.CenterCurve, x);
            }).ToList();
            var result = new List<WallAndInteger>();
            var taken = new bool[joins.Count];
            for (int i = 0; i < joins.Count; i++)
            {
                if (taken[i])
                    continue;
                var group = new List<TJoinCrossMember> { members[i] };
                for (int j = i + 1; j < joins.Count && members[i] != null; j++)
                {
                    if (!taken[j] && members[j] != null && (members[i].IsIntersecting(members[j]) || members[j].IsIntersecting(members[i])))
                    {
                        taken[j] = true;
                        group.Add(members[j]);
                    }
                }
                if (group.Count > 1)
                {
                    joins[i].IsCrossJoin = true;
                    joins[i].CrossJoins = group;
                }
                result.Add(joins[i]);
            }
            return result;
        }
    }
}
