/*
 * The mode the export configuration selection works in. No caller sets or reads a mode yet, so it
 * holds no values; the selection view model only carries it.
 */
namespace LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;

public enum WorkMode
{
}
