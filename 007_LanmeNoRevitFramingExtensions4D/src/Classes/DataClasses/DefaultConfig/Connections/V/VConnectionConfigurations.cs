/*
 * The frame end configurations of V corners: of the inner and the outer host (by the connecting
 * wall's type) and of the free inner and outer host (VFI, VFE).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V
{
    public class VConnectionConfigurations
    {
        public VConnectionConfiguration LInner { get; set; } = new VConnectionConfiguration();

        public VConnectionConfiguration LOuter { get; set; } = new VConnectionConfiguration();

        public RotatableConnectionBase VConnectionConfigFreeInner { get; set; }

        public RotatableConnectionBase VConnectionConfigFreeOuter { get; set; }

        /// <summary>The configuration of that V join for the connecting wall (by its type; the default one without a wall); null for another join.</summary>
        public RotatableConnectionBase GetVConnectionConfig(WallJoinType joinType, Wall connectedWall)
        {
            switch (joinType)
            {
                case WallJoinType.V:
                    return LOuter?.PickConfig(connectedWall);
                case WallJoinType.VI:
                    return LInner?.PickConfig(connectedWall);
                case WallJoinType.VFI:
                    return VConnectionConfigFreeInner;
                case WallJoinType.VFE:
                    return VConnectionConfigFreeOuter;
            }
            return null;
        }

        /// <summary>All configurations: the inner's, the outer's and the two free ones.</summary>
        public List<RotatableConnectionBase> GetAllConfigurations()
        {
            var result = new List<RotatableConnectionBase>();
            if (LInner != null)
                result.AddRange(LInner.GetAllConfigurations());
            if (LOuter != null)
                result.AddRange(LOuter.GetAllConfigurations());
            result.Add(VConnectionConfigFreeInner);
            result.Add(VConnectionConfigFreeOuter);
            return result;
        }
    }
}
