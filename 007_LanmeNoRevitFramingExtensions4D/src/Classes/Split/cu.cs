/*
 * A plate number with the splits asked for on that plate.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class cu<TPlateNumber, TSplits>
    {
        public cu(TPlateNumber plateNumer, TSplits splits)
        {
            PlateNumer = plateNumer;
            Splits = splits;
        }

        public TPlateNumber PlateNumer { get; set; }

        public TSplits Splits { get; set; }
    }
}
