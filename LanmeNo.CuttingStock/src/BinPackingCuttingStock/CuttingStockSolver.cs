/*
 * Cuts a list of pieces from stock lengths with as few stocks as a first-fit packing finds: each
 * piece, longest first (or in the given order when keepOrder is set), goes into the first open
 * stock it fits in, else opens a new stock of the shortest length that holds it. When the pieces'
 * total fits one stock they all go into it in their order. A piece longer than every stock can't
 * be cut: Solve then returns no bins. Written from its callers in 002 LanmeNo.CncUtils.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CuttingStock.BinPackingCuttingStock
{
    public class CuttingStockSolver
    {
        private readonly List<Stock> _stocks;
        private readonly List<Item> _items;
        private readonly double _totalLength;
        private readonly bool _keepOrder;

        public CuttingStockSolver(List<Stock> stocks, List<Item> items, double totalLength, bool keepOrder)
        {
            _stocks = stocks.OrderBy(x => x.Length).ToList();
            _items = items;
            _totalLength = totalLength;
            _keepOrder = keepOrder;
        }

        /// <summary>The kerf of the saw; the stock and piece lengths given already include it.</summary>
        public double SawBladeThickness { get; set; }

        public List<Bin> Solve()
        {
            var bins = new List<Bin>();
            var oneStock = _stocks.FirstOrDefault(x => x.Length >= _totalLength);
            if (oneStock != null)
            {
                var bin = new Bin(oneStock);
                bin.ItemsAssigned.AddRange(_items);
                bins.Add(bin);
                return bins;
            }

            var items = _keepOrder ? _items : _items.OrderByDescending(x => x.Length).ThenBy(x => x.Index).ToList();
            foreach (var item in items)
            {
                var bin = bins.FirstOrDefault(x => x.Fits(item));
                if (bin == null)
                {
                    var stock = _stocks.FirstOrDefault(x => x.Length >= item.Length);
                    if (stock == null)
                    {
                        return new List<Bin>();
                    }

                    bin = new Bin(stock);
                    bins.Add(bin);
                }

                bin.ItemsAssigned.Add(item);
            }

            return bins;
        }

        /// <summary>The bins ordered by the first piece in the export order they hold.</summary>
        public List<Bin> GetBinByPriority(List<Bin> bins)
        {
            return bins.Where(x => x.ItemsAssigned.Count > 0).OrderBy(x => x.ItemsAssigned.Min(i => i.Index)).ToList();
        }
    }
}
