/*
 * An opening of a host face together with the distance a split keeps from it.
 */
using LanmeNo.GeometryAnalyzer.DataClasses;

namespace LanmeNo.SplitExtentions.Models
{
    public class HostOpeningWithOffset
    {
        public HostOpening Opening { get; set; }

        public double Offset { get; set; }
    }
}
