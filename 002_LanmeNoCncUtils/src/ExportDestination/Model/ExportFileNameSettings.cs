/*
 * Holds the naming settings for exported files or folders: the naming type, the naming rule that
 * is saved to XML, and a selection view model used only while editing. The view model is not
 * serialized, so the rule has to be refreshed from it before saving.
 */
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Wpf.Extensions.Base;
using System.Xml.Serialization;

namespace LanmeNo.CncUtils.ExportDestination.Model;

public class ExportFileNameSettings : BindableBase
{
    private CncExportFileNameType _exportFileNameType;
    public CncExportFileNameType ExportFileNameType
    {
        get => _exportFileNameType;
        set => SetProperty(ref _exportFileNameType, value);
    }

    public NamingRuleByParameter FileNamingByParams { get; set; } = new NamingRuleByParameter();

    private ListViewItemSelectionViewModel<NamingPartParamInfo> _fileNamingByParamsVM;
    [XmlIgnore]
    public ListViewItemSelectionViewModel<NamingPartParamInfo> FileNamingByParamsVM
    {
        get => _fileNamingByParamsVM;
        set => SetProperty(ref _fileNamingByParamsVM, value);
    }
}
