/*
 * Wraps a configuration for binding and offers OK and Cancel commands for a dialog window. OK sets
 * the dialog result, closes the window, and then persists the model to the default file. Both
 * commands do nothing when no window was given.
 */
using System.Windows;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;

namespace LanmeNo.CncUtils.ExportDestination.Model;

public class CncExportDestinationConfigurationVm : BindableBase
{
    public CncExportDestinationConfiguration Model { get; set; }
    public RelayCommand OkCommand { get; private set; }
    public RelayCommand CancelCommand { get; private set; }

    public Document CurrentProjectDocument { get; set; }

    public CncExportDestinationConfigurationVm(CncExportDestinationConfiguration model, Window view, Document doc)
    {
        Model = model;

        CurrentProjectDocument = doc;

        OkCommand = new RelayCommand(o =>
        {
            if (view != null)
            {
                

                view.DialogResult = true;

                view.Close();

                Model?.Persist();
            }

        });

        CancelCommand = new RelayCommand(o =>
        {
            view?.Close();
        });
    }
}
