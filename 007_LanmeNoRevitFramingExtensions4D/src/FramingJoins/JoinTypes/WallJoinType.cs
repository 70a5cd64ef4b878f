/*
 * How a frame host meets the next one at one of its ends, as the framing engine tells them apart:
 * free, the kinds of L and V corner (outer or inner side, and the host that butts against the other
 * at such a corner), T joins, straight continuations of a split host and window ends. Stored by
 * name in the frame configurations.
 */
namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public enum WallJoinType
    {
        /// <summary>A free end: the host meets nothing.</summary>
        F,
        /// <summary>A T join: another host's end meets this host's side.</summary>
        T,
        /// <summary>An L corner, on its outer side.</summary>
        L,
        /// <summary>An L corner, on its inner side.</summary>
        LI,
        /// <summary>A V (mitred) corner, on its outer side.</summary>
        V,
        /// <summary>A V (mitred) corner, on its inner side.</summary>
        VI,
        /// <summary>The host that butts against the other at an outer L corner.</summary>
        FLE,
        /// <summary>The host that butts against the other at an inner L corner.</summary>
        FLI,
        /// <summary>The free host at an outer V corner.</summary>
        VFE,
        /// <summary>The free host at an inner V corner.</summary>
        VFI,
        /// <summary>A free end meeting the next host end to end (the side stud of the next one).</summary>
        FTS,
        /// <summary>The host whose end meets another host's side at a T join.</summary>
        FTI,
        /// <summary>The start of a host split from the previous one.</summary>
        FS,
        /// <summary>The end of a host split from the next one.</summary>
        FE,
        /// <summary>Where a split host starts (as the engine finds split hosts end to end).</summary>
        FSS,
        /// <summary>Where a split host ends.</summary>
        FSE,
        /// <summary>Where two free hosts meet end to end, seen from the one that continues.</summary>
        FST,
        /// <summary>A frame end at the start of a window.</summary>
        FWS,
        /// <summary>A frame end at the end of a window.</summary>
        FWE,
        /// <summary>The join of two parts of a split host.</summary>
        FSplitted,
        /// <summary>Any join (a filter that takes every end).</summary>
        ALL,
        /// <summary>Part ends mitred on the left side.</summary>
        ALL_MITERED_LEFT,
        /// <summary>Part ends mitred on the right side.</summary>
        ALL_MITERED_RIGHT
    }
}
