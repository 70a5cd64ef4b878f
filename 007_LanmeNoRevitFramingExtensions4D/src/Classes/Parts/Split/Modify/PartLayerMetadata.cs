/*
 * Holds the join and position facts for a sheathing/paneling part's layer and answers yes/no
 * questions about how the host wall's ends are joined. Every join query reads Wall0JoinType from
 * both StartJoinInfo and EndJoinInfo, so a match at either end is enough, and no query tells which
 * end matched. The broad queries group join types into L, V and T corners and free ends, and the
 * ButtEnd/LongEnd queries split those groups further. Floor and roof hosts count as having a free
 * start and a free end whatever their joins.
 */
#region Namespaces

using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    /// <summary>
    /// Values are fixed at construction: all properties are get-only, and _isFloorOrRoof is read
    /// from the host once in the constructor.
    /// </summary>
    public class PartLayerMetadata
    {
        /// <summary>
        /// Mode is floor or roof, These elements behave differently in joins
        /// </summary>
        private readonly bool _isFloorOrRoof;

        public bool IsExterior { get; }
        public bool IsFirstLayer { get; }
        public WallJoinInfo StartJoinInfo { get; }
        public WallJoinInfo EndJoinInfo { get; }
        public FramingHost FrameHost { get; }

        public PartLayerMetadata(bool isExterior, bool isFirstLayer, WallJoinInfo startJoinInfo, WallJoinInfo endJoinInfo, FramingHost frameHost)
        {
            IsExterior = isExterior;
            IsFirstLayer = isFirstLayer;
            StartJoinInfo = startJoinInfo;
            EndJoinInfo = endJoinInfo;
            FrameHost = frameHost;

            // Cached here, and the free start/end queries test this flag before looking at any
            // join type.
            _isFloorOrRoof = FrameHost.IsFloorRoof();
        }

        /// <summary>
        /// True if either end is L, LI, FLE or FLI, which is the union of the inner (LI, FLI) and
        /// outer (L, FLE) corner sets below; for example, Start L with End T gives true.
        /// </summary>
        public bool IsPartOnWallWithLConnection()
        {
            // Cancel the action if connection is L 
            if (StartJoinInfo.Wall0JoinType == WallJoinType.L || StartJoinInfo.Wall0JoinType == WallJoinType.LI || StartJoinInfo.Wall0JoinType == WallJoinType.FLE || StartJoinInfo.Wall0JoinType == WallJoinType.FLI
                || EndJoinInfo.Wall0JoinType == WallJoinType.L || EndJoinInfo.Wall0JoinType == WallJoinType.LI || EndJoinInfo.Wall0JoinType == WallJoinType.FLE || EndJoinInfo.Wall0JoinType == WallJoinType.FLI)
                return true;
            return false;
        }

        /// <summary>
        /// The ends are tested independently, so with Start LI and End FLE both this query and the
        /// outer-corner one return true.
        /// </summary>
        public bool IsPartOnWallWithInnerCornerLConnection()
        {
            // Cancel the action if connection is L inner corner type
            if (StartJoinInfo.Wall0JoinType == WallJoinType.LI || StartJoinInfo.Wall0JoinType == WallJoinType.FLI
                || EndJoinInfo.Wall0JoinType == WallJoinType.LI || EndJoinInfo.Wall0JoinType == WallJoinType.FLI)
                return true;
            return false;
        }

        public bool IsPartOnWallWithOuterCornerLConnection()
        {
            // Cancel the action if connection is L outer corner type
            if (StartJoinInfo.Wall0JoinType == WallJoinType.L || StartJoinInfo.Wall0JoinType == WallJoinType.FLE
                || EndJoinInfo.Wall0JoinType == WallJoinType.L || EndJoinInfo.Wall0JoinType == WallJoinType.FLE)
                return true;
            return false;
        }

        /// <summary>
        /// Union of V, VI, VFE and VFI at either end, which splits into an inner set (VI, VFI) and
        /// an outer set (V, VFE) below.
        /// </summary>
        public bool IsPartOnWallWithVConnection()
        {
            if (StartJoinInfo.Wall0JoinType == WallJoinType.V || StartJoinInfo.Wall0JoinType == WallJoinType.VI || StartJoinInfo.Wall0JoinType == WallJoinType.VFE || StartJoinInfo.Wall0JoinType == WallJoinType.VFI
                || EndJoinInfo.Wall0JoinType == WallJoinType.V || EndJoinInfo.Wall0JoinType == WallJoinType.VI || EndJoinInfo.Wall0JoinType == WallJoinType.VFE || EndJoinInfo.Wall0JoinType == WallJoinType.VFI)
                return true;
            return false;
        }

        public bool IsPartOnWallWithInnerCornerVConnection()
        {
            if (StartJoinInfo.Wall0JoinType == WallJoinType.VI || StartJoinInfo.Wall0JoinType == WallJoinType.VFI
                || EndJoinInfo.Wall0JoinType == WallJoinType.VI || EndJoinInfo.Wall0JoinType == WallJoinType.VFI)
                return true;
            return false;
        }

        public bool IsPartOnWallWithOuterCornerVConnection()
        {
            if (StartJoinInfo.Wall0JoinType == WallJoinType.V || StartJoinInfo.Wall0JoinType == WallJoinType.VFE
                || EndJoinInfo.Wall0JoinType == WallJoinType.V || EndJoinInfo.Wall0JoinType == WallJoinType.VFE)
                return true;
            return false;
        }

        /// <summary>
        /// T or FTI at either end; the queries at the bottom treat FTI as the butt end and T as the
        /// long end.
        /// </summary>
        public bool IsPartOnWallWithTConnection()
        {
            if (StartJoinInfo.Wall0JoinType == WallJoinType.T || StartJoinInfo.Wall0JoinType == WallJoinType.FTI 
                || EndJoinInfo.Wall0JoinType == WallJoinType.T || EndJoinInfo.Wall0JoinType == WallJoinType.FTI)
                return true;
            return false;
        }

        /// <summary>
        /// Covers F, FE, FS, FWS, FWE and FTS, and none of the L, V or T types count, so a wall
        /// joined only at L corners returns false.
        /// </summary>
        public bool IsPartOnWallWithAnyEndConnection()
        {
            if (StartJoinInfo.Wall0JoinType == WallJoinType.F || StartJoinInfo.Wall0JoinType == WallJoinType.FE || StartJoinInfo.Wall0JoinType == WallJoinType.FS || StartJoinInfo.Wall0JoinType == WallJoinType.FWS
                || StartJoinInfo.Wall0JoinType == WallJoinType.FWE || StartJoinInfo.Wall0JoinType == WallJoinType.FTS
                || EndJoinInfo.Wall0JoinType == WallJoinType.F || EndJoinInfo.Wall0JoinType == WallJoinType.FE || EndJoinInfo.Wall0JoinType == WallJoinType.FS || EndJoinInfo.Wall0JoinType == WallJoinType.FWS
                || EndJoinInfo.Wall0JoinType == WallJoinType.FWE || EndJoinInfo.Wall0JoinType == WallJoinType.FTS)
                return true;
            return false;
        }

        public bool IsPartOnWallWithStartOrEndConnection()
        {
            // Start and End here mean the FS and FE join types, not StartJoinInfo and EndJoinInfo,
            // because each of the two queries checks both ends.
            return IsPartOnWallWithStartConnection() || IsPartOnWallWithEndConnection();
        }

        public bool IsPartOnWallWithStartConnection()
        {
            if (StartJoinInfo.Wall0JoinType == WallJoinType.FS || EndJoinInfo.Wall0JoinType == WallJoinType.FS)
                return true;
            return false;
        }

        public bool IsPartOnWallWithEndConnection()
        {
            if (StartJoinInfo.Wall0JoinType == WallJoinType.FE || EndJoinInfo.Wall0JoinType == WallJoinType.FE)
                return true;
            return false;
        }

        /// <summary>
        /// A floor or roof returns true whatever its joins; a wall needs FTS at either end, a type
        /// that also counts in IsPartOnWallWithAnyEndConnection.
        /// </summary>
        public bool IsPartOnWallWithFreeStartConnection()
        {
            if (_isFloorOrRoof)
                return true;
            if (StartJoinInfo.Wall0JoinType == WallJoinType.FTS || EndJoinInfo.Wall0JoinType == WallJoinType.FTS)
                return true;
            return false;
        }

        /// <summary>
        /// Same floor/roof shortcut, and for walls only the plain F type at either end counts, not
        /// FE, FS or the other F-prefixed types.
        /// </summary>
        public bool IsPartOnWallWithFreeEndConnection()
        {
            if (_isFloorOrRoof)
                return true;
            if (StartJoinInfo.Wall0JoinType == WallJoinType.F || EndJoinInfo.Wall0JoinType == WallJoinType.F)
                return true;
            return false;
        }

        /// <summary>
        /// True exactly when either end is FLI, because FLI already belongs to the inner-corner set
        /// tested first.
        /// </summary>
        public bool IsWallInnerCornerLConnectionWithButtEnd()
        {
            return IsPartOnWallWithInnerCornerLConnection() && (StartJoinInfo.Wall0JoinType == WallJoinType.FLI || EndJoinInfo.Wall0JoinType == WallJoinType.FLI);
        }

        /// <summary>
        /// True exactly when either end is LI, so an end pair of LI and FLI makes both the butt-end
        /// and the long-end query true.
        /// </summary>
        public bool IsWallInnerCornerLConnectionWithLongEnd()
        {
            return IsPartOnWallWithInnerCornerLConnection() && ((StartJoinInfo.Wall0JoinType == WallJoinType.LI || EndJoinInfo.Wall0JoinType == WallJoinType.LI));
        }

        /// <summary>
        /// In the outer counterpart, FLE at either end gives the butt-end result and L gives the
        /// long-end one.
        /// </summary>
        public bool IsWallOuterCornerLConnectionWithButtEnd()
        {
            return IsPartOnWallWithOuterCornerLConnection() && (StartJoinInfo.Wall0JoinType == WallJoinType.FLE || EndJoinInfo.Wall0JoinType == WallJoinType.FLE);
        }

        public bool IsWallOuterCornerLConnectionWithLongEnd()
        {
            return IsPartOnWallWithOuterCornerLConnection() && (StartJoinInfo.Wall0JoinType == WallJoinType.L || EndJoinInfo.Wall0JoinType == WallJoinType.L);
        }

        /// <summary>
        /// The V pairs follow the same pattern, with VFI/VFE for butt ends and VI/V for long ends.
        /// </summary>
        public bool IsWallInnerCornerVConnectionWithButtEnd()
        {
            return IsPartOnWallWithInnerCornerVConnection() && (StartJoinInfo.Wall0JoinType == WallJoinType.VFI || EndJoinInfo.Wall0JoinType == WallJoinType.VFI);
        }

        public bool IsWallInnerCornerVConnectionWithLongEnd()
        {
            return IsPartOnWallWithInnerCornerVConnection() && ((StartJoinInfo.Wall0JoinType == WallJoinType.VI || EndJoinInfo.Wall0JoinType == WallJoinType.VI));
        }

        public bool IsWallOuterCornerVConnectionWithButtEnd()
        {
            return IsPartOnWallWithOuterCornerVConnection() && (StartJoinInfo.Wall0JoinType == WallJoinType.VFE || EndJoinInfo.Wall0JoinType == WallJoinType.VFE);
        }

        public bool IsWallOuterCornerVConnectionWithLongEnd()
        {
            return IsPartOnWallWithOuterCornerVConnection() && (StartJoinInfo.Wall0JoinType == WallJoinType.V || EndJoinInfo.Wall0JoinType == WallJoinType.V);
        }

        /// <summary>
        /// In the T pair, FTI at either end gives the butt end and plain T the long end, so Start T
        /// with End FTI makes both return true.
        /// </summary>
        public bool IsWallTConnectionWithButtEnd()
        {
            return IsPartOnWallWithTConnection() && (StartJoinInfo.Wall0JoinType == WallJoinType.FTI || EndJoinInfo.Wall0JoinType == WallJoinType.FTI);
        }

        public bool IsWallTConnectionWithLongEnd()
        {
            return IsPartOnWallWithTConnection() && ((StartJoinInfo.Wall0JoinType == WallJoinType.T || EndJoinInfo.Wall0JoinType == WallJoinType.T));
        }
    }
}
