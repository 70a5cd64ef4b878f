/*
 * Shows a modal grouping dialog for a smart-details configuration, and puts back the
 * configuration's group set if the dialog is not confirmed. The window content is built in one of
 * two ways. A MEP configurations manager supplies a view manager built from its details and group
 * repositories, its current configuration name and its current group. Any other manager gets a
 * grouping view model, wrapped in a tab that becomes the window's data context. Each way merges
 * its own XAML data-template dictionary so the window can render that content.
 */
using System;
using System.Windows;
using LanmeNo.Common.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;

using static Ac.Mui.Localization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

public class DetailsGroupingController
{
    /// <summary>
    /// Blocks until the dialog closes. A cancel is undone by swapping ConfigurationGroup for a
    /// snapshot, not by reversing each edit.
    /// </summary>
    public static void ShowConfigurationWindow( SmartDetailsConfiguration config,
                                                DetailsConfigurationManagerBase configurationManager )
    {
        TemplateWindowHost configurationWindow = new TemplateWindowHost();
        // This is the title for the MEP branch; the other branch overwrites it.
        configurationWindow.Title = GetString( "globalCaptionConfigurationGroup" );
        if ( configurationManager is MepConfigurationsManager mepConfigurationsManager )
        {
            // When there is no current configuration, the null-conditional access passes a null
            // configuration name to the view manager.
            var viewManager = new DetailsConfigurationsForGroupingViewManager( configurationWindow,
                                                                               mepConfigurationsManager
                                                                                  .GetDetailsRepository(),
                                                                               mepConfigurationsManager
                                                                                  .GetGroupRepository(),
                                                                               mepConfigurationsManager
                                                                                  .GetCurentConfig(
                                                                                       false )
                                                                                 ?.ConfigurationName,
                                                                               mepConfigurationsManager
                                                                                  .GetCurrentGroup(),
                                                                               config.GetConfigType() );
            SetTemplateDictionariesWindow( configurationWindow );
        }
        else
        {
            // The grouping view model works on the configuration's own group set, together with
            // the repository returned for this configuration type.
            var configurationsGroupRepository = config.ConfigurationGroup;
            var groupingViewModel =
                new ConfigurationGroupVm( configurationsGroupRepository,
                                          ConfigurationsGroupRepository.GetRepository( config
                                                                                      .GetConfigType() ) );
            groupingViewModel.SelectColumnCaption = GetString( "globalCaptionAdd" );
            configurationWindow.Title = GetString( "labelGrouping" );
            configurationWindow.DataContext =
                new ConfigurationGroupTab( null, null, null, null ) {Data = groupingViewModel};
            SetTemplateDictionaries( configurationWindow );
        }

        // Manual sizing, with MinWidth, MaxWidth and Width all set to the same value, fixes the
        // width at 390. For the IsMepHanges tool type it is fixed at 415 instead. Height starts at
        // 420, and no height bounds are set here.
        configurationWindow.SizeToContent = SizeToContent.Manual;
        configurationWindow.MinWidth = configurationWindow.MaxWidth = configurationWindow.Width =
                                                                        390;

        if ( SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() )
        {
            configurationWindow.MinWidth = configurationWindow.MaxWidth = configurationWindow.Width =
                                                                          415;
        }

        configurationWindow.Height = 420;


        // The dialog copies the Topmost setting of the manager's window, so it does not open
        // behind that window when the window is topmost.
        configurationWindow.Topmost = configurationManager.Window.Topmost;
        
        configurationWindow.BindWindowSettingsToFile( "GroupsWindowSettings.xml", true, true );
        


        configurationWindow.ButtonOk.Content = GetString( "globalCaptionSave" );
        configurationWindow.buttonCancel.Content = GetString( "globalCaptionClose" );


        // The snapshot is taken just before ShowDialog, so every change made while the dialog is
        // open can be thrown away.
        var rollbackConfiguration = config.ConfigurationGroup.CloneXML();

        var result = configurationWindow.ShowDialog();
        // ShowDialog returns null or false when the window closes without Save, so both are
        // treated as a cancel.
        if ( ! result.HasValue || ! result.Value )
        {
            config.ConfigurationGroup = rollbackConfiguration;
        }
    }

    /// <summary>
    /// Merges the data templates for the tab-based branch into the window's resources.
    /// </summary>
    private static void SetTemplateDictionaries( TemplateWindowHost window )
    {
        var resourceDictionary = new ResourceDictionary
        {
            Source = new Uri( "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\View\\GroupsDataTemplates.xaml",
                              UriKind.RelativeOrAbsolute )
        };
        window.Resources.MergedDictionaries.Add( resourceDictionary );
    }

    /// <summary>
    /// Merges the data templates used by the MEP view manager branch into the window's resources.
    /// </summary>
    private static void SetTemplateDictionariesWindow( TemplateWindowHost window )
    {
        var resourceDictionary = new ResourceDictionary
        {
            Source = new Uri( "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\View\\GroupingWindow\\SmartDetailsGroupingWindowDataTemplate.xaml",
                              UriKind.RelativeOrAbsolute )
        };
        window.Resources.MergedDictionaries.Add( resourceDictionary );
    }
}
