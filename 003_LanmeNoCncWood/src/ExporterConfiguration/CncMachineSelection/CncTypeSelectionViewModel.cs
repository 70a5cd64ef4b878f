/*
 * Offers a fixed list of 13 machine types and edits the CncMachine value of a CncSelectedMachine
 * passed in from outside. The constructor binds that object and forces its machine to a listed
 * value, falling back to the first entry.
 */
#region

using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Wpf.Extensions.Base;

#endregion

namespace LanmeNo.CncWood.ExporterConfiguration.CncMachineSelection;

public class CncTypeSelectionViewModel : ViewModelBase
{
    private CncSelectedMachine _cncMachineSettings = new();

    private List<CncType> _availableMachines;

    private CncType _cncMachine = CncType.FrameSaw;

    public CncSelectedMachine CncMachineSettings
    {
        get => _cncMachineSettings;
        set => SetProperty(ref _cncMachineSettings, value);
    }

    public CncType CncMachine
    {
        // The getter reads the settings object, not _cncMachine, and the setter writes to both, so
        // the bound settings always receive the selection.
        get => CncMachineSettings.CncMachine;
        set
        {
            SetProperty(ref _cncMachine, value);
            CncMachineSettings.CncMachine = value;
        }
    }

    public List<CncType> AvailableCncMachines
    {
        get => _availableMachines;
        set => SetProperty(ref _availableMachines, value);
    }

    public CncTypeSelectionViewModel(CncSelectedMachine cncMachineSettings)
    {
        // The list order sets the display order and makes FrameSaw the fallback.
        AvailableCncMachines =
        [
            CncType.FrameSaw,
            CncType.DoorFrameSaw,
            CncType.WindowsSaw,
            CncType.DoorSaw,
            CncType.FrameSawWood,
            CncType.Nc97,
            CncType.SillSawWood,
            CncType.Nc25,
            CncType.OldWindowSaw,
            CncType.SillSaw,
            CncType.Cnc1318,
            CncType.Cnc1325,
            CncType.Cnc1122,
        ];

        // This must come before the CncMachine assignments, or they would write into the default
        // settings object; a null argument throws at the Any check.
        CncMachineSettings = cncMachineSettings;
        if (AvailableCncMachines.Any(m => m == cncMachineSettings.CncMachine))
        {
            CncMachine = AvailableCncMachines.Find(m => m == cncMachineSettings.CncMachine);
        }
        else
        {
            // A stored type that is not among the 13 becomes FrameSaw, and the setter writes that
            // value back into the settings.
            CncMachine = AvailableCncMachines.FirstOrDefault();
        }
    }
}
