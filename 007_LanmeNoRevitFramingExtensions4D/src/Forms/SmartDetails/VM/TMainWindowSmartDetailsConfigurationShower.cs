/*
 * Opens the smart-details configuration window through a TMainWindow2Shower keyed by a fixed GUID,
 * and keeps the selection state in static fields that every handler shares. ShowForm builds the
 * window only if the shower reports it was not already opened. It binds window settings to a file
 * chosen by configuration type, creates the config manager and binds its current configuration,
 * sizes and styles the form, and wires the selection handlers. It then shows the form either
 * modeless, returning true, or modal, returning the dialog result. The node-list handlers push the
 * selected node's data and visible tabs into the form and record the node index; the tab handler
 * records the tab index in the same configuration.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using LanmeNo.Common.Excecutors.Implementations;
using LanmeNo.Common.UI;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.DataAnalytics.GoogleAnalytics;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Wpf.Styles.AttachedProperties;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public class TMainWindowSmartDetailsConfigurationShower : TMainWindow2Shower<DetailsConfigurationTreeWindowVM>
    {
        /// <summary>
        /// Passed to every shower this class creates, and removed from
        /// TreeConfigMainWindow.SingletonInstance when setup fails.
        /// </summary>
        private const string windowGuid = "E216E2CB-D52C-4833-BC56-2F7B62230BD5";
        /// <summary>
        /// The shower whose Form the static selection handlers read. ShowForm assigns it before the
        /// handlers can fire.
        /// </summary>
        private static TMainWindow2Shower<DetailsConfigurationTreeWindowVM> _currentShower;
        /// <summary>
        /// The configuration of the currently selected node. The node-list handlers write it, and
        /// the tab handler stores the selected tab index into it; it stays null until a node whose
        /// Data is a SmartDetailsConfiguration is selected.
        /// </summary>
        private static SmartDetailsConfiguration oneTabConfiguration;
        /// <summary>
        /// The tab index restored by the one-rule handler each time the node selection changes.
        /// </summary>
        private static int _currentTabControlIndex;

        public TMainWindowSmartDetailsConfigurationShower(Document doc, string activateConfiguration = "")
            : base(windowGuid)
        {
        }

        public static bool? ShowForm(SmartDetailsConfigurationType configType,
                                     string title,
                                     UIApplication uiApp,
                                     string helpURl,
                                     bool isUpdate,
                                     List<SmartDetailHost> selectedElements,
                                     SmartDetailsConfiguration externalConfigFromElement = null,
                                     bool isOneUpdate = false,
                                     SDRule modifyOneRule = null,
                                     bool canBeModless = true,
                                     ActionExecutor actionExecutor = null)
        {
            // The settings area is hidden when the window is opened for an update.
            bool settingsVisibility = !isUpdate;
            TMainWindow2Shower<DetailsConfigurationTreeWindowVM> currentShower = new TMainWindow2Shower<DetailsConfigurationTreeWindowVM>(windowGuid, settingsVisibility);
            try
            {
                // When the shower was already opened, none of the setup runs and the method falls
                // through to return null.
                if (!currentShower.WasAlreadyOpened)
                {
                    if (configType == SmartDetailsConfigurationType.Splits)
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(currentShower.Form, "SplitsWindowSettings.xml", true);
                    else
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(currentShower.Form, "SmartDetailsWindowSettings.xml", true);

                    global::TreeConfigWindowHelper.SetTemplateDictionaries(currentShower.Form);

                    // The result is not stored here.
                    new SmartDetailsTabDragDrop(currentShower.Form);

                    // This has to come before BindCurrentConfig below, which reads the manager
                    // just created.
                    currentShower.ConfigManager = DetailsConfigManagerFactory.Create(configType,
                                                                                     uiApp,
                                                                                     currentShower.Form,
                                                                                     uiApp.ActiveUIDocument.Document,
                                                                                     isUpdate,
                                                                                     selectedElements,
                                                                                     externalConfigFromElement,
                                                                                     isOneUpdate,
                                                                                     canBeModless,
                                                                                     actionExecutor);
                    currentShower.Form.DocHolder = new DocumentContainer(uiApp, false, true);
                    currentShower.Form.BindCurrentConfig(currentShower.ConfigManager.GetCurentConfigVM());
                    currentShower.Form.Width = 890;
                    currentShower.Form.Height = 1000;
                    currentShower.Form.MinHeight = 450;
                    currentShower.Form.HelpUrl = helpURl;
                    // Fixes the first grid column, which holds the node list, at 185.
                    currentShower.Form.grid.ColumnDefinitions[0].Width = new GridLength(185);
                    WindowButtonProperties.SetMaximizeVisible(currentShower.Form, Visibility.Collapsed);

                    // helps show scroll when needed but in the same time it's not nice
                    currentShower.Form.Style = currentShower.Form.FindResource("MainWindowHelperStyle") as Style;
                    RevitOwnerWindowHandler.SetOwner(currentShower.Form);

                    // to avoid rezise work only on heights mesurements
                    currentShower.Form.MinWidth = 898;
                    currentShower.Form.MaxWidth = 990;
                    // After the first render, the window is sized to its content's width, and then
                    // MinWidth and MaxWidth are both set to the width it reached. For example, a
                    // rendered width of 920 locks both limits at 920, so afterwards only the
                    // height can be resized.
                    currentShower.Form.ContentRendered += (sender, args) =>
                    {
                        currentShower.Form.SizeToContent = SizeToContent.Width;
                        currentShower.Form.MinWidth = currentShower.Form.MaxWidth = currentShower.Form.ActualWidth;
                    };

                    currentShower.Form.Icon = new BitmapImage(new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/SmartDetails/Resources/Images/SmartConnections16.png",
                                                                       UriKind.RelativeOrAbsolute));
                    currentShower.Form.Title = title;

                    currentShower.HideTreeView();

                    InjectPlusMinusTabDictionary(currentShower.Form);
                    // Gives the tab control add and delete buttons and editable tab headers.
                    currentShower.Form.tc.Style = currentShower.Form.FindResource("TabControlWithAddDeleteButtonsStyle") as Style;
                    currentShower.Form.tc.ItemTemplate = currentShower.Form.FindResource("EditableTabHeaderDataTemplate") as DataTemplate;

                    // In one-rule mode the selection handlers are attached, and _currentShower is
                    // set, only when modifyOneRule is given. Without it, neither happens, and
                    // _currentShower keeps whatever value it had before. The rule's own
                    // SelectedTabIndex becomes the tab that node changes reopen.
                    if (isOneUpdate == true)
                    {
                        if (modifyOneRule != null)
                        {
                            _currentTabControlIndex = modifyOneRule.SelectedTabIndex;
                            Shower(currentShower);
                            currentShower.Form.listBox.SelectionChanged += ListBox_Selectionchanged;
                            currentShower.Form.tc.SelectionChanged += tc_SelectionChanged2;
                        }
                    }
                    else
                    {
                        // In normal mode, the node-list handler always reopens the first tab of
                        // the selected node.
                        _currentShower = currentShower;
                        currentShower.Form.tc.SelectionChanged += tc_SelectionChanged2;
                        currentShower.Form.listBox.SelectionChanged += ListBox_SelectionChanged2;
                    }

                    // In update mode OK is hidden, and Cancel is made visible only when the tool
                    // type is SmartDetails.
                    if (isUpdate)
                    {
                        currentShower.Form.buttonOk.Visibility = Visibility.Collapsed;
                        if (SmartDetailsToolTypeExtensions.IsSmartDetails(SmartDetailsGlobalSettings.SmartDetailsToolType))
                            currentShower.Form.buttonCancel.Visibility = Visibility.Visible;
                    }

                    currentShower.Form.AttachGATrakcingToWindow();

                    // A modeless show returns true at once, without waiting for the window to
                    // close. Only the modal path persists SDRule.UiState, and it does so after
                    // the dialog closes.
                    if (canBeModless)
                    {
                        currentShower.Form.Show();
                        return true;
                    }

                    bool? result = currentShower.Form.ShowDialog();
                    SDRule.UiState.Persist();
                    return result;
                }
            }
            catch
            {
                // last resort to allow shower run again
                currentShower.WasAlreadyOpened = false;

                if (TreeConfigMainWindow.SingletonInstance.ContainsKey(windowGuid))
                    TreeConfigMainWindow.SingletonInstance.Remove(windowGuid);
            }

            // Reached when the window was already opened, or after a setup failure.
            return null;
        }

        public static void InjectPlusMinusTabDictionary(TreeConfigMainWindow window)
        {
        }

        private static void Shower(TMainWindow2Shower<DetailsConfigurationTreeWindowVM> currentShower)
        {
            _currentShower = currentShower;
        }

        public static TMainWindow2Shower<DetailsConfigurationTreeWindowVM> CurrentShower
        {
            get { return _currentShower; }
            set { _currentShower = value; }
        }

        public static SmartDetailsConfiguration OneTabConfiguration
        {
            get { return oneTabConfiguration; }
            set { oneTabConfiguration = value; }
        }

        public static int CurrentTabControlIndex
        {
            get { return _currentTabControlIndex; }
            set { _currentTabControlIndex = value; }
        }
        private static void Form_ResizeEnd(object sender, EventArgs e)
        {
            (sender as TreeConfigMainWindow).SizeToContent = SizeToContent.Height;
        }

        #region methods for selecionChanged
        /// <summary>
        /// One-rule variant. SelectionChanged is a routed event that bubbles up from selectors
        /// nested in the list, so only events whose source is a ListBox are handled. The tab list
        /// is rebuilt from visible tabs only, so the restored index counts visible tabs. For
        /// example, with tabs A (hidden), B and C, an index of 1 selects C. Setting SelectedIndex
        /// also fires tc_SelectionChanged2, which writes that index back into the configuration.
        /// </summary>
        private static void ListBox_Selectionchanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.Source is ListBox)
                {
                    TreeViewNodeProvider selected = CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider;
                    if (selected != null)
                    {
                        CurrentShower.Form.NodeData = (selected).Data;
                        CurrentShower.Form.VisibilitySettings = (selected).VisibilitySettings;
                        oneTabConfiguration = _currentShower.Form.NodeData as SmartDetailsConfiguration;
                        if (oneTabConfiguration != null)
                        {
                            oneTabConfiguration.SelectedTreeNodeIndex = CurrentShower.Form.listBox.SelectedIndex;
                            oneTabConfiguration = _currentShower.Form.NodeData as SmartDetailsConfiguration;
                        }
                        CurrentShower.Form.tc.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<ITreeViewTabProvider>(selected.TabsProvider.Where(x => x.IsVisible));
                    }

                    // Bind Tab
                    CurrentShower.Form.tc.SelectedIndex = _currentTabControlIndex; 
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as the one-rule handler, except that each node change reopens the first tab.
        /// Setting index 0 fires tc_SelectionChanged2, which stores 0 as the node's
        /// SelectedTabIndex.
        /// </summary>
        private static void ListBox_SelectionChanged2(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.Source is ListBox)
                {
                    TreeViewNodeProvider selected = CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider;
                    if (selected != null)
                    {
                        CurrentShower.Form.NodeData = (selected).Data;
                        CurrentShower.Form.VisibilitySettings = (selected).VisibilitySettings;
                        oneTabConfiguration = _currentShower.Form.NodeData as SmartDetailsConfiguration;
                        if (oneTabConfiguration != null)
                        {
                            oneTabConfiguration.SelectedTreeNodeIndex = CurrentShower.Form.listBox.SelectedIndex;
                        }
                        // Tab positions are counted among the visible tabs only.
                        CurrentShower.Form.tc.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<ITreeViewTabProvider>(selected.TabsProvider.Where(x => x.IsVisible)); // Don't show Invisible nodes
                    }

                    // Bind Tab
                    CurrentShower.Form.tc.SelectedIndex = 0; 
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the new tab index in the selected node's configuration only when one is recorded.
        /// The index is a position in the visible-tab list built by the node-list handlers.
        /// </summary>
        private static void tc_SelectionChanged2(object sender, SelectionChangedEventArgs e)
        {
            try
            {                
                if (oneTabConfiguration != null)
                    oneTabConfiguration.SelectedTabIndex = CurrentShower.Form.tc.SelectedIndex;

                // also confirm value when selection is changed
                if (System.Windows.Input.Keyboard.FocusedElement is TextBox)
                {
                    TextBox tb = System.Windows.Input.Keyboard.FocusedElement as TextBox;
                    tb.RaiseEvent(new RoutedEventArgs(System.Windows.UIElement.LostFocusEvent));
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
