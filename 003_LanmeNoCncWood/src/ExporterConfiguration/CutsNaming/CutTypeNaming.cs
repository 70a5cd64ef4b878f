/*
 * Holds one cut type's naming entry: a code, a default name, a user-editable custom name and a DDX
 * name. It also carries a selection flag for the UI, which is not written to XML.
 */
#region

using System.Xml.Serialization;
using LanmeNo.Wpf.Extensions.Base;

#endregion

namespace LanmeNo.CncWood.ExporterConfiguration.CutsNaming;

public class CutTypeNaming : BindableBase
{
    private string _defaultName;

    private string _customName;

    private string _ddxName;

    private bool _isSelected;

    /// <summary>
    /// Unlike the other properties, Code raises no change notification.
    /// </summary>
    public string Code { get; set; }

    public string DefaultName
    {
        get => _defaultName;
        set => SetProperty(ref _defaultName, value);
    }

    public string CustomName
    {
        get => _customName;
        set => SetProperty(ref _customName, value);
    }

    public string DdxName
    {
        get => _ddxName;
        set => SetProperty(ref _ddxName, value);
    }

    [XmlIgnore]
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    private CutTypeNaming()
    {
    }

    public CutTypeNaming(string code, string defaultName, string ddxName)
    {
        Code = code;
        DefaultName = defaultName;
        // The custom name starts as the default name, so an unedited entry yields the default
        // name.
        CustomName = defaultName;
        DdxName = ddxName;
    }
}
