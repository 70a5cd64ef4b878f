/*
 * Builds the tree view model for one export destination configuration and lays out a single
 * Settings node with its tabs. The general settings tab and the folder naming tab are always
 * shown. The file naming tab appears only when the default CNC configuration has a type for which
 * IsPinnacle, IsHowickNoLog or IsArkitech returns true. While it builds the tabs, it fills each
 * naming rule's parts from the document's text parameters and creates the selection view models
 * that the manager reads back when saving.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.CncUtils.BuisnessLogic.Providers;
using LanmeNo.CncUtils.ExportDestination.Model;
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.CncUtils.ExportDestination;

public class CncExportDestinationConfigurationTreeWindowVm : TreeWindowVM
{
    private DocumentContainer _docH;
    public CncExportDestinationConfigurationVm SAS { get; set; }
    public CncExportDestinationConfigurationTreeWindowVm(CncExportDestinationConfiguration sas, DocumentContainer docH) : base(sas)
    {

        _docH = docH;
        // No window is passed, so this view model's OkCommand and CancelCommand do nothing here;
        // saving goes through the manager instead.
        SAS = new CncExportDestinationConfigurationVm(sas, null, docH.CurrentProjectDocument);

        InitTabs();
    }

    private void InitTabs()
    {

        var firstTab = new TreeWindowTab(Localization.GetString("globalCaptionSettingsTab"), "MetalCncSettings")
        { Data = SAS };

        // The tabs' Data are the model's own settings objects rather than copies, so edits in a
        // tab change the configuration directly.
        var fileNamingtab = new TreeWindowTab(Localization.GetString("globalCaptionFileNaming"), "FileNamingTab")
        {
            Data = SAS.Model.FileNameSettings
        };

        var folderNamingTab = new TreeWindowTab(Localization.GetString("globalCaptionFolderNaming"), "FolderNamingTab")
        {
            Data = SAS.Model.FolderNameSettings
        };


        var tabs = new ObservableCollectionEx<ITreeViewTabProvider>();
        tabs.Add(firstTab);


        
        // A single filler is created so that both naming rules draw on the same collected
        // parameter lists.
        var fileNamingPartsFiller = new FileNamingPartsFiller(_docH);

        // If any step of this chain yields null, cncType stays null, all three flags below are
        // false, and the file naming tab is left out.
        CncType? cncType = new CncConfigRepositoryDummy(string.Empty)?.GetDefaultConfig()?.Item?.CNC_Type;

        bool isPinnacle = cncType.HasValue && cncType.Value.IsPinnacle();

        bool isHowick = cncType.HasValue && cncType.Value.IsHowickNoLog();

        bool isArkitech = cncType.HasValue && cncType.Value.IsArkitech();

        if (isPinnacle || isHowick || isArkitech)
        {
            tabs.Add(fileNamingtab);

            // The rule is filled first because InitNamigRulesViewModel builds the selection view
            // model from the filled rule together with the collected parameters.
            SAS.Model.FileNameSettings.FileNamingByParams = fileNamingPartsFiller.FillFileNamingParts(SAS.Model.FileNameSettings.FileNamingByParams);
            SAS.Model.FileNameSettings.FileNamingByParamsVM =
                NamingRuleByParameter.InitNamigRulesViewModel(SAS.Model.FileNameSettings.FileNamingByParams, fileNamingPartsFiller.FileNamingParams);
           
        }
        tabs.Add(folderNamingTab);


        // Folder naming is prepared for every CNC type, in step with its tab, which is always
        // added.
        SAS.Model.FolderNameSettings.FileNamingByParams = fileNamingPartsFiller.FillFileNamingParts(SAS.Model.FolderNameSettings.FileNamingByParams);
        SAS.Model.FolderNameSettings.FileNamingByParamsVM =
            NamingRuleByParameter.InitNamigRulesViewModel(SAS.Model.FolderNameSettings.FileNamingByParams, fileNamingPartsFiller.FileNamingParams);



        var firstNode = new TreeViewNodeProvider("Settings", tabs, "TrussMemberMark") { Data = SAS };
        TreeNodes.Add(firstNode);
    }
}
