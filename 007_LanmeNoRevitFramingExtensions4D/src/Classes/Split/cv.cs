/*
 * A plate row number with the splits asked for on that row.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class cv<TPlateRowNumber, TSplits>
    {
        public cv(TPlateRowNumber plateRowNumer, TSplits splits)
        {
            PlateRowNumer = plateRowNumer;
            Splits = splits;
        }

        public TPlateRowNumber PlateRowNumer { get; set; }

        public TSplits Splits { get; set; }
    }
}
