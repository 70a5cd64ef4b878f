/*
 * The frame end configurations of L corners: of the inner and the outer host (by the connecting
 * wall's type) and of the inner and outer host that butts against the other (FLI, FLE).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L
{
    public class LConnectionConfigurations
    {
        public LConnectionConfiguration LInner { get; set; } = new LConnectionConfiguration();

        public LConnectionConfiguration LOuter { get; set; } = new LConnectionConfiguration();

        public RotatableConnectionBase FLInner { get; set; }

        public RotatableConnectionBase FLOuter { get; set; }

        /// <summary>The configuration of that L join for the connecting wall (by its type; the default one without a wall); null for another join.</summary>
        public RotatableConnectionBase GetLConnectionConfig(WallJoinType joinType, Wall connectedWall)
        {
            switch (joinType)
            {
                case WallJoinType.L:
                    return LOuter?.PickConfig(connectedWall);
                case WallJoinType.LI:
                    return LInner?.PickConfig(connectedWall);
                case WallJoinType.FLI:
                    return FLInner;
                case WallJoinType.FLE:
                    return FLOuter;
            }
            return null;
        }

        /// <summary>All configurations: the inner's, the outer's and the two butt ones.</summary>
        public List<RotatableConnectionBase> GetAllConfigurations()
        {
            var result = new List<RotatableConnectionBase>();
            if (LInner != null)
                result.AddRange(LInner.GetAllConfigurations());
            if (LOuter != null)
                result.AddRange(LOuter.GetAllConfigurations());
            result.Add(FLInner);
            result.Add(FLOuter);
            return result;
        }
    }
}
