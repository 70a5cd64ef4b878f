/*
 * One stock length that pieces are cut from (a log of the stock length, saw kerf included).
 * Written from its callers in 002 LanmeNo.CncUtils.
 */
namespace LanmeNo.CuttingStock.BinPackingCuttingStock
{
    public class Stock
    {
        public Stock(double length)
        {
            Length = length;
        }

        public double Length { get; }
    }
}
