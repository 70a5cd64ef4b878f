using System.Collections.Generic;
using System.Linq;
using LanmeNo.CuttingStock.BinPackingCuttingStock;
using Xunit;

namespace LanmeNo.Tests.CuttingStock
{
    /// <summary>
    /// The log export's grouping of logs into stock lengths: four logs of one priority cut from
    /// 6000 mm stocks.
    /// </summary>
    public class CuttingStockSolverTests
    {
        [Fact]
        public void Logs_are_packed_longest_first_into_as_few_stocks_and_listed_in_export_order()
        {
            var lengths = new[] { 3000.0, 4000.0, 1500.0, 2500.0 };
            var items = lengths.Select((length, index) => new Item(index, null, length)).ToList();
            var solver = new CuttingStockSolver(new List<Stock> { new Stock(6000) }, items, lengths.Sum(), false);

            var bins = solver.GetBinByPriority(solver.Solve());

            Assert.Equal(2, bins.Count);
            Assert.Equal(new[] { 0, 3 }, bins[0].ItemsAssigned.Select(x => x.Index).OrderBy(x => x));
            Assert.Equal(new[] { 1, 2 }, bins[1].ItemsAssigned.Select(x => x.Index).OrderBy(x => x));
            Assert.All(bins, bin => Assert.Equal(500, bin.Reject));
        }
    }
}
