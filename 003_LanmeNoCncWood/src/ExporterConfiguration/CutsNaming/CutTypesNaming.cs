/*
 * Groups the cut-type naming entries together with the chosen naming type.
 */
#region

using System.Collections.Generic;
using LanmeNo.Wpf.Extensions.Base;

#endregion

namespace LanmeNo.CncWood.ExporterConfiguration.CutsNaming;

public class CutTypesNaming : BindableBase
{
    private CutTypeNamingType _cutNamingType;

    /// <summary>
    /// The list starts empty, so an instance made by the private constructor has a list rather than
    /// null.
    /// </summary>
    private List<CutTypeNaming> _namings = [];

    private CutTypesNaming()
    {
    }

    public CutTypesNaming(List<CutTypeNaming> namings)
    {
        Namings = namings;
    }

    public List<CutTypeNaming> Namings
    {
        get => _namings;
        // Unlike CutNamingType, replacing the list raises no change notification.
        set => _namings = value;
    }

    public CutTypeNamingType CutNamingType
    {
        get => _cutNamingType;
        set => SetProperty(ref _cutNamingType, value);
    }
}
