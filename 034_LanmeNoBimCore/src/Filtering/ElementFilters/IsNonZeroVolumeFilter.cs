/*
 * Admits elements that VolumeUtils judges non-zero against a threshold, which defaults to 0.0001.
 * An exception counts as rejection.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    using Ac = Autodesk.Revit.DB;
    public class IsNonZeroVolumeFilter : IFilter<Ac.Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The initializer is always overwritten by the constructor argument.
        /// </summary>
        private double _threshold = 0.0001;

        public IsNonZeroVolumeFilter(double threshold = 0.0001)
        {
            _threshold = threshold;
        }

        public bool Belongs(Ac.Element item)
        {
            try { return VolumeUtils.IsNonZeroVolumeByThreshold(item, _threshold); } catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
