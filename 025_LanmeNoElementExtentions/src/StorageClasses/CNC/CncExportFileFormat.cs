/*
 * The file layout a CNC export writes. None is the unset value that exporters replace with their
 * default. The CSV layouts go under two pairs of names: one CSV file that many panels append to
 * (OneCSVFile, CSV_MULTI_PANEL) and a CSV file of its own for each panel (TwoCSVFiles, CSV_SINGLE).
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    public enum CncExportFileFormat
    {
        None,
        NONE = None,
        RevitCommands,
        CSV,
        MetroSol,
        OneCSVFile,
        CSV_MULTI_PANEL = OneCSVFile,
        TwoCSVFiles,
        CSV_SINGLE = TwoCSVFiles,
        Parts_List,
        Parts_List_Ansi,
        All,
        ProgramDefault,
        // The Pinnacle letter format (002 PinnacleExporter appends to it like the ANSI parts list)
        Letter
    }
}
