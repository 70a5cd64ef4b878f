/*
 * How the cripples of one opening side are laid out along their zone: the zone's length and end
 * points, how many cripples are needed, the offset of the first from the zone start and the
 * spacing between them. A cripple manager works it out; the cripple updaters and segment
 * calculators read it and may lengthen the zone or re-count the cripples when they align them
 * with the wall's studs.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple
{
    public class CripplePlacementData
    {
        public double Length { get; set; }

        public int NeededCount { get; set; }

        public double StartOffset { get; set; }

        public double Spacing { get; set; }

        /// <summary>
        /// The count was set by hand (a fixed number), not worked out from the spacing.
        /// </summary>
        public bool UseFixedNumber { get; set; }

        public CrippleZoneGeometricInfo GeomericInfo { get; set; } = new CrippleZoneGeometricInfo();

        /// <summary>
        /// A fixed number of zero cripples: nothing is placed and alignment with studs must not
        /// add any.
        /// </summary>
        public bool IsUseFixedNumberAndZero()
        {
            return UseFixedNumber && NeededCount == 0;
        }
    }
}
