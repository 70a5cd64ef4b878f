using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncUtils;
using LanmeNo.CuttingStock.BinPackingCuttingStock;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using Xunit;

namespace LanmeNo.Tests.CncUtils
{
    /// <summary>
    /// The log export with "optimise and group" (CncExporter.ExportDataByWall / ExportDataByPack): the logs of a group
    /// are cut from stock logs of the set length, the saw kerf added to each, and the stocks go to the logs file; when
    /// no stock holds a log, the group is not exported. Both public methods first make the export folder
    /// (CreateDirectoryForExporting names WinForms' MessageBox, so on Linux it fails when first called), and the file
    /// writer after the packing checks its path with InputOutputUtilities.CheckFilePathLength, which names it too: the
    /// packing step both call is private and reached by reflection, and its answer is whether the logs were laid onto
    /// stocks and written, so here, where the writer fails, it is false either way; the exporter's failed-write flag tells
    /// the logs that reached the writer from those that stopped before it. Logs of 3000, 4000, 1500 and 2500 mm
    /// on 6000 mm stocks (5 mm kerf). A stock bar's logs with an angled end all go last in it.
    /// </summary>
    public class LogCuttingTests
    {
        [Fact]
        public void Logs_are_laid_onto_stock_lengths_and_a_log_longer_than_the_stock_stops_the_export()
        {
            var dir = Directory.CreateTempSubdirectory("logs").FullName;
            var doc = new Document("Logs") { DisplayUnitSystem = DisplayUnit.METRIC };
            var exporter = new CncExporter(new UIApplication { ActiveUIDocument = new UIDocument(doc) }, customExportPath: dir);
            var settings = new CNCExportSettings { LogLenght = 6000 / 304.8, SawBladeWidth = 5 / 304.8, OptimiseAndGroup = true, SingleFile = true, SortByPack = true };
            bool Export(params double[] millimetres) => (bool)typeof(CncExporter)
                .GetMethod("GroupLogsForCuttingAndExportToFile", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(exporter, new object[] { settings, millimetres.Select(mm => new WallFrameElement { memberLenght = mm / 304.8 }).ToList(),
                    Path.Combine(dir, "P_Logs.txt"), Path.Combine(dir, "P_Barcode.txt") });
            bool WentToTheWriter() => (bool)typeof(CncExporter).GetField("_binsExportFailed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(exporter);

            try
            {
                Assert.False(Export(3000, 7000, 1500));
                Assert.False(WentToTheWriter());
                Assert.False(Export(3000, 4000, 1500, 2500));
                Assert.True(WentToTheWriter());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Every_log_with_an_angled_end_stays_in_its_stock_bar_and_goes_last()
        {
            var square = new WallFrameElement();
            var first = new WallFrameElement { Cut_Angle_End = 1 };
            var second = new WallFrameElement { Cut_Angle_End = 1 };
            var bin = new Bin(new Stock(6005));
            bin.ItemsAssigned.AddRange(new[] { new Item(0, first, 1505), new Item(1, square, 1505), new Item(2, second, 1505) });

            typeof(CncExporter).GetMethod("OrderBinByCuts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { bin });

            Assert.Equal(new[] { square, first, second }, bin.ItemsAssigned.Select(x => x.CNCELEMENT));
        }
    }
}
