/*
 * Options of a layout split along a curve: whether an end distance may grow past one spacing,
 * and whether a free-both spacing may place a point in the centre.
 */
namespace LanmeNo.SplitExtentions.Models
{
    public class LayoutSplitOptions
    {
        public bool AllowDglrBiggerThenStudSpacing { get; set; }

        public bool AllowCenterForFreeBoth { get; set; }
    }
}
