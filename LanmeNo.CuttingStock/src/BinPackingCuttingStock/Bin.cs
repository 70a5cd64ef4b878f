/*
 * One stock as it is cut: the pieces assigned to it and what is left of it (Reject).
 * Written from its callers in 002 LanmeNo.CncUtils.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CuttingStock.BinPackingCuttingStock
{
    public class Bin
    {
        public Bin(Stock stock)
        {
            Stock = stock;
        }

        public Stock Stock { get; }

        public List<Item> ItemsAssigned { get; set; } = new List<Item>();

        /// <summary>The stock length the assigned pieces leave over.</summary>
        public double Reject => Stock.Length - ItemsAssigned.Sum(x => x.Length);

        public bool Fits(Item item) => item.Length <= Reject;
    }
}
