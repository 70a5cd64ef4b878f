/*
 * A WPF window that builds a menu of framing-assembly commands and runs each chosen action against
 * the active Revit document through TaskExecutor in the modeless domain. InitMenuItems fills
 * ManagerMenuItems in display order. It adds three mutually exclusive group-identity check
 * options, then the provider's commands (with sentinel names expanded into separators or isolate
 * commands), then the show-main-assembly items. It hands the finished list back to the provider.
 * Each click handler disables the window, queues its task, and the task re-enables it. On closing,
 * the three identity flags are copied from GLOBAL_SETTINGS into the persisted config and hidden
 * elements are restored.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Gui.Controls;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.CommonControls.Models.Commands;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Repository;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Controls.CustomControls.GroupItem;
using LanmeNo.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.Attributes;
using Color = System.Drawing.Color;
using Binding = System.Windows.Data.Binding;
using Ac.Mui;
using LanmeNo.Common;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.BIDGUI.ElementViewController;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Win32;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    public partial class WindowShowAssemblies : Window
    {
        #region fields

        /// <summary>
        /// Set to true as the last step of InitMenuItems, once ManagerMenuItems is complete.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Built in the constructor from the UIApplication; its ActiveUiDocument is what every
        /// command callback, selection prompt and isolate step works on.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Does the hiding, isolating and unhiding of elements; it is also passed to the isolate
        /// controller, so both act on the same view state.
        /// </summary>
        private ElementViewControl _elementViewController;
        /// <summary>
        /// Created in InitMenuItems only when commandProvider.ShowOtherMenus is true, and left null
        /// otherwise.
        /// </summary>
        private IdenticalFrameHostIsolateCommands _isolateController;
        /// <summary>
        /// Domain name passed to every TaskExecutor call so tasks run in the matching modeless
        /// context.
        /// </summary>
        private string _modelessDomainName = "";
        /// <summary>
        /// The setter pushes the new name into the element view controller. The constructor copies
        /// the value once, before anything can set it, so later changes reach the controller only
        /// through this setter.
        /// </summary>
        public string ModelessDomainName
        {
            get => _modelessDomainName;
            set
            {
                _modelessDomainName = value;
                if (_elementViewController != null)
                {

                    _elementViewController.ModelessDomainName = value;
                }
            }
        }
        /// <summary>
        /// Menu entries in the order InitMenuItems adds them; the same list is handed to the
        /// command provider in OnMenuItemsEnded.
        /// </summary>
        private List<Control> _managerMenuItems = new List<Control>();
        public List<Control> ManagerMenuItems
        {
            get { return _managerMenuItems; }
            set { _managerMenuItems = value; }
        }

        #endregion

        #region ctor
        /// <summary>
        /// The view controller is configured before InitMenuItems runs because the isolate commands
        /// created there receive it.
        /// </summary>
        public WindowShowAssemblies(UIApplication uiApp, ActionCommandProvider commandProvider)
        {
            _docH = new DocumentContainer(uiApp, false, true);
            _elementViewController = new ElementViewControl(_docH);
            _elementViewController.FormDialogType = Global.FormDialogType.Modeless;
            _elementViewController.ModelessDomainName = ModelessDomainName;
            _elementViewController.UnhideOnIsolate = false;
            _elementViewController.UnhideCategoriesOnly = true;
            Wpf.Preload.Preloader.Load();
            // A failure in InitializeComponent is swallowed, so the menu is still built and the
            // window still constructed.
            try
            {
                InitializeComponent();
            }
            catch
            {
            }
            InitMenuItems(commandProvider);
            // Makes this window the binding source, so XAML bindings resolve against properties
            // such as ManagerMenuItems.
            DataContext = this;
            Title = Ac.Mui.Localization.GetString("FormShowAssemblies");
            // Handles ApplicationCommands.Help, which WPF maps to F1 by default, by opening the
            // help URL. CanExecute is always true, so the command is never disabled.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help,
                                                        (sender, e) =>
                                                            {
                                                                HttpLinkLauncher.OpenLink(ConfigAppDomain.GetHelpUrl(""));
                                                                e.Handled = true;
                                                            },
                                                    (sender, e) => { e.CanExecute = true; }));
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Restores elements hidden or isolated by this window. True runs the WithoutTask variants
        /// inline, while false goes through the task-based unhide and Unhide(null); Window_Closing
        /// uses false. Any exception from either controller is swallowed, so the caller's flow
        /// continues.
        /// </summary>
        public void DocumentIsAboutToChange(bool callingFromRevitEvent)
        {
            try
            {
                if (callingFromRevitEvent)
                {
                    _elementViewController.UnhideHiddenElementsWithoutTask();
                    _isolateController.UnhideWithoutTask();
                }
                else
                {
                    _elementViewController.UnhideHiddenElementsWithTask();
                    _isolateController.Unhide(null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces default wheel scrolling with a fixed three lines per event, whatever the Delta
        /// size. For example, Delta +120 gives three LineUp calls, and 0 or any negative Delta
        /// gives three LineDown calls. Marking the event handled stops the ScrollViewer from also
        /// scrolling by its own amount.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(Object sender, MouseWheelEventArgs e)
        {
            var scroll = sender as ScrollViewer;
            if (e.Delta > 0)
            {
                scroll.LineUp();
                scroll.LineUp();
                scroll.LineUp();
            }
            else
            {
                scroll.LineDown();
                scroll.LineDown();
                scroll.LineDown();
            }
            e.Handled = true;
        }

        public void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds ManagerMenuItems in display order: identity options, provider commands, then
        /// show-main items. Both ShowOtherMenus blocks are skipped when the flag is false, leaving
        /// only the provider commands. The final OnMenuItemsEnded call lets the provider see or
        /// adjust the complete list.
        /// </summary>
        private void InitMenuItems(ActionCommandProvider commandProvider)
        {
            // One shared width binding applied to several items; with no Source set, the
            // "ActualWidth" path resolves against each target's DataContext and passes through the
            // ActualWidthCalculate converter.
            var b = new Binding("ActualWidth")
            {
                Mode = BindingMode.OneWay,
                Converter = new Forms.Converters.ActualWidthCalculate()
            };
            // Negative left and right padding, used together with the width binding on the items
            // that receive it.
            var defaultThickness = new Thickness(-20, 3, -45, 3);
            if (commandProvider.ShowOtherMenus)
            {
                if (!GLOBAL_STATE.IsFloorConcrete())
                {
                    #region miGroupTypeAffectIdentity
                    // First of three checkable options whose state lives in GLOBAL_SETTINGS and
                    // whose stored value comes from ToolSettings config.
                    var miGroupTypeAffectIdentity = new CheckableGroupItem
                    {
                        Name = "cUnhideAssemblies",
                        Header = FramingLocalizationUtils.GetString("globalMessageModelGroupsAffectsHostIdentity", ""),
                        ToolTip =
                            new CustomTooltip(
                                FramingLocalizationUtils.GetString("globalMessageModelGroupsAffectsHostIdentity", ""),
                                FramingLocalizationUtils.GetString("globalMessageModelGroupsAffectsHostIdentityTooltip", ""))
                    };
                    // Copies the item's IsChecked into GLOBAL_SETTINGS. It is attached to Checked,
                    // Unchecked and Click so the setting follows the item on any of these routes.
                    RoutedEventHandler miGroupTypeAffectIdentityClick = (s, e) =>
                    {
                        GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity = miGroupTypeAffectIdentity.IsChecked;

                    };
                    miGroupTypeAffectIdentity.Checked += miGroupTypeAffectIdentityClick;
                    miGroupTypeAffectIdentity.Unchecked += miGroupTypeAffectIdentityClick;
                    miGroupTypeAffectIdentity.Click += miGroupTypeAffectIdentityClick;
                    miGroupTypeAffectIdentity.IsCheckable = true;
                    // Seeded from the persisted config; Window_Closing writes the matching
                    // GLOBAL_SETTINGS value back to the same config field.
                    miGroupTypeAffectIdentity.IsChecked =
                              ToolSettings.GetConfig().ModelGroupsAffectsFrameHostIdentity;
                    #endregion

                    #region miGroupInstanceAffectIdentity
                    var miGroupInstanceAffectIdentity = new CheckableGroupItem
                    {
                        Name = "miGroupInstanceAffectIdentity",
                        Header = FramingLocalizationUtils.GetString("globalMessageGroupInstanceAffectIdentity", ""),
                        ToolTip =
                            new CustomTooltip(
                                FramingLocalizationUtils.GetString("globalMessageGroupInstanceAffectIdentity", ""),
                                FramingLocalizationUtils.GetString("globalMessageGroupInstanceAffectIdentityTooltip", ""))
                    };
                    RoutedEventHandler miGroupInstanceAffectIdentityClick = (s, e) =>
                    {
                        GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity = miGroupInstanceAffectIdentity.IsChecked;

                    };
                    miGroupInstanceAffectIdentity.Checked += miGroupInstanceAffectIdentityClick;
                    miGroupInstanceAffectIdentity.Unchecked += miGroupInstanceAffectIdentityClick;
                    miGroupInstanceAffectIdentity.Click += miGroupInstanceAffectIdentityClick;
                    miGroupInstanceAffectIdentity.IsCheckable = true;
                    miGroupInstanceAffectIdentity.IsChecked =
                              ToolSettings.GetConfig().ModelGroupsInstanceAffectsFrameHostIdentity;

                    #endregion

                    #region miAllHostAreUniqueInGroup
                    var miAllHostAreUniqueInGroup = new CheckableGroupItem
                    {
                        Name = "miAllHostAreUniqueInGroup",
                        Header = FramingLocalizationUtils.GetString("globalAllHostAreUniqueInGroup", ""),
                        ToolTip =
                            new CustomTooltip(
                                FramingLocalizationUtils.GetString("globalAllHostAreUniqueInGroup", ""),
                                FramingLocalizationUtils.GetString("globalAllHostAreUniqueInGroupTooltip", ""))
                    };
                    RoutedEventHandler miAllHostAreUniqueInGroupClick = (s, e) =>
                    {
                        GLOBAL_SETTINGS.AllHostAreUniqueInGroup = miAllHostAreUniqueInGroup.IsChecked;

                    };
                    miAllHostAreUniqueInGroup.Checked += miAllHostAreUniqueInGroupClick;
                    miAllHostAreUniqueInGroup.Unchecked += miAllHostAreUniqueInGroupClick;
                    miAllHostAreUniqueInGroup.Click += miAllHostAreUniqueInGroupClick;
                    miAllHostAreUniqueInGroup.IsCheckable = true;
                    miAllHostAreUniqueInGroup.IsChecked =
                              ToolSettings.GetConfig().AllHostAreUniqueInGroup;

                    #endregion
                    // These three CheckChanged handlers keep at most one option checked at a time.
                    // The sender carries the new state as a bool. Turning one on clears the other
                    // two, while turning one off leaves the others alone. Example: with type
                    // checked, checking instance gives instance true and both type and unique
                    // false.
                    miGroupInstanceAffectIdentity.CheckChanged += (s, e) =>
                    {
                        var isTrue = (bool)s;
                        miGroupInstanceAffectIdentity.IsChecked = isTrue;
                        GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity = isTrue;
                        if (isTrue)
                        {
                            miAllHostAreUniqueInGroup.IsChecked = false;
                            miGroupTypeAffectIdentity.IsChecked = false;
                        }
                    };
                    miGroupTypeAffectIdentity.CheckChanged += (s, e) =>
                    {
                        var isTrue = (bool)s;
                        miGroupTypeAffectIdentity.IsChecked = isTrue;
                        GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity = isTrue;
                        if (isTrue)
                        {
                            miAllHostAreUniqueInGroup.IsChecked = false;
                            miGroupInstanceAffectIdentity.IsChecked = false;
                        }
                    };
                    // Same exclusivity rule as above, seen from the all-hosts-unique option:
                    // checking it clears both group-identity options.
                    miAllHostAreUniqueInGroup.CheckChanged += (s, e) =>
                    {
                        var isTrue = (bool)s;
                        GLOBAL_SETTINGS.AllHostAreUniqueInGroup = isTrue;
                        miAllHostAreUniqueInGroup.IsChecked = isTrue;
                        if (isTrue)
                        {
                            miGroupTypeAffectIdentity.IsChecked = false;
                            miGroupInstanceAffectIdentity.IsChecked = false;
                        }
                    };
                    // The three options go first, followed by a separator that divides them from
                    // the provider's commands.
                    ManagerMenuItems.Add(miGroupTypeAffectIdentity);
                    ManagerMenuItems.Add(miGroupInstanceAffectIdentity);
                    ManagerMenuItems.Add(miAllHostAreUniqueInGroup);
                    ManagerMenuItems.Add(new Separator());
                }
                // Built with the shared view controller and the current frame host type; the
                // "--IsolateFrameHost--" entry below expands into commands bound to this instance.
                _isolateController = new IdenticalFrameHostIsolateCommands(_elementViewController,GLOBAL_STATE.FRAME_HOST_TYPE);
            }
            
            // Each provider command becomes a menu item, except the two sentinel names, which are
            // expanded here.
            foreach (var command in commandProvider.Commands)
            {
                // The "--Separator--" sentinel becomes a plain Separator instead of a clickable
                // item.
                if (command.Name == "--Separator--")
                {
                    ManagerMenuItems.Add(new Separator());
                    continue;
                }
                // The "--IsolateFrameHost--" sentinel is replaced by the list that
                // SetIsolateController returns for the isolate controller, each added through
                // AddMenuItem in that list's order.
                if (command.Name == "--IsolateFrameHost--")
                {
                   FramingAssembliesCommandProvider.SetIsolateController(_isolateController)
                       .ForEach(x=>
                                    {
                                          AddMenuItem(x,defaultThickness,b);
                                    });
                continue;
                }

                // Any other command becomes a single menu item that runs its callback.
                AddMenuItem(command,defaultThickness, b);

           
            }
            // Builds the show, isolate and unhide items. Only the two show items are added to the
            // list, after a separator, and only when the floor is not concrete.
            if (commandProvider.ShowOtherMenus)
            {
                #region miShowMainAssembly
                var miShowMainAssembly = new MenuItem
                {
                    Name = "cShowMainAssembly",
                    Header = FramingLocalizationUtils.GetString("cShowPrimaryAssembly", ""),
                    ToolTip =
                        new CustomTooltip(FramingLocalizationUtils.GetString("cShowPrimaryAssembly", ""),
                                          FramingLocalizationUtils.GetString("cShowPrimaryAssemblyTooltip", ""))
                };
                miShowMainAssembly.Click += miShowMainAssembly_Click;
                #endregion
                #region miShowMainANdSecondaryAssembly
                var miShowMainANdSecondaryAssembly = new MenuItem
                {
                    Name = "cShowMainAndSecondaryAssembly",
                    Header = FramingLocalizationUtils.GetString("cShowMainAndSecondaryAssembly", ""),
                    ToolTip =
                        new CustomTooltip(FramingLocalizationUtils.GetString("cShowMainAndSecondaryAssembly", ""),
                                          FramingLocalizationUtils.GetString("cShowMainAndSecondaryAssemblyTooltip", ""))
                };
                miShowMainANdSecondaryAssembly.Click += miShowMainAndSecondaryAssembly_Click;
                #endregion
                #region miIsolateSelectedAssemblies
                var miIsolateSelectedAssemblies = new MenuItem
                {
                    Name = "cIsolateSelectedAssemblies",
                    Header = FramingLocalizationUtils.GetString("cIsolateSelectedAssemblies", ""),
                    ToolTip =
                        new CustomTooltip(FramingLocalizationUtils.GetString("cIsolateSelectedAssemblies", ""),
                                          FramingLocalizationUtils.GetString("cIsolateSelectedAssembliesTooltip", ""))
                };
                // Gets the negative padding and shared width binding prepared at the top of this
                // method.
                miIsolateSelectedAssemblies.Padding = defaultThickness;

                miIsolateSelectedAssemblies.SetBinding(MenuItem.WidthProperty, b);

                miIsolateSelectedAssemblies.Click += miIsolateSelectedAssemblies_Click;
                #endregion
                #region miUnhideAssemblies
                var miUnhideAssemblies = new MenuItem
                {
                    Name = "cUnhideAssemblies",
                    Header = FramingLocalizationUtils.GetString("cUnhideAssemblies", ""),
                    ToolTip =
                        new CustomTooltip(FramingLocalizationUtils.GetString("cUnhideAssemblies", ""),
                                          FramingLocalizationUtils.GetString("cUnhideAssembliesTooltip", ""))
                };
                // Same padding and width binding as the isolate item.
                miUnhideAssemblies.Padding = defaultThickness;
                miUnhideAssemblies.SetBinding(MenuItem.WidthProperty, b);
                miUnhideAssemblies.Click += miUnhideAssemblies_Click;
                #endregion
                if (!GLOBAL_STATE.IsFloorConcrete())
                {
                    ManagerMenuItems.Add(new Separator());
                    ManagerMenuItems.Add(miShowMainAssembly);
                    ManagerMenuItems.Add(miShowMainANdSecondaryAssembly);
                }

            }
          
            // Called after all items are added, so the provider receives the complete list.
            commandProvider.OnMenuItemsEnded(ManagerMenuItems);
            // Flags that menu construction has finished.
            _loaded = true;
        }

        /// <summary>
        /// Wraps an ActionCommandItem in a MenuItem. WPF requires Name to be a valid element name,
        /// so command names must meet that rule; the sentinel names never reach here.
        /// </summary>
        private void AddMenuItem(ActionCommandItem command, Thickness defaultThickness, Binding b)
        {
            var menuItem = new MenuItem
            {
                Name = command.Name,
                Header = command.DisplayName,
                ToolTip =
    new CustomTooltip(command.DisplayName,
                      command.Tooltip)
            };
            // The closure captures this command, so each item launches its own callback.
            menuItem.Click += (s, e) =>
            {
                LaunchCommand(command.CommandActionCallback);
            };
            ManagerMenuItems.Add(menuItem);
        }

        /// <summary>
        /// A null callback returns at once and leaves the window enabled. Otherwise the window is
        /// disabled while the callback runs on the active UIDocument through TaskExecutor, and the
        /// finally block re-enables it even if the callback throws.
        /// </summary>
        private void LaunchCommand(Action<UIDocument> command)
        {
            if (command == null)
            {
                return;
            }
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                try
                {
                   command(_docH.ActiveUiDocument);
                }
                finally
                {
                    IsEnabled = true;
                }
            }, ModelessDomainName);
        }
        #region miShowMainAssembly_Click
        /// <summary>
        /// Disables the window before queuing the task; the task itself sets IsEnabled back to true
        /// when it finishes.
        /// </summary>
        private void miShowMainAssembly_Click(Object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModless(() =>
                                                   { miShowMainAssembly_Task(sender, e); }, ModelessDomainName);
        }

        /// <summary>
        /// Uses the current assembly selection or prompts for one. It builds MainAssemblyAndCopies
        /// from the first assembly, resolving the main one through GetMainAssemblieByOwningViews.
        /// Then it shows and selects that main assembly, or warns when none is found. Exceptions
        /// are swallowed, and the final line still re-enables the window.
        /// </summary>
        private  void miShowMainAssembly_Task(Object sender, RoutedEventArgs e)
        {
            try
            {
                var assemblies = FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_docH.ActiveUiDocument,
                                                                                    Ac.Mui.Localization.GetString(
                                                                                        "messageSlectAssemblyToUpdate"),
                                                                                    true);
                if (!assemblies.IsNullOrEmptyIList())
                {
                    // Only the first assembly is used, even when several are selected.
                    var mainandsecondary = new MainAssemblyAndCopies(assemblies.FirstOrDefault(),
                                                                         FramingAssemblyManagerUtils.
                                                                              GetMainAssemblieByOwningViews);
                    if (mainandsecondary != null && mainandsecondary.MainAssemblie != null)
                    {
                        mainandsecondary.MainAssemblie.ShowAndSelectElement();
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messagePrimaryAssemblyWasNotFound"),
                                                         System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
               
            }
            catch
            {
            }
            IsEnabled = true;
        }
        #endregion
        #region miShowMainAndSecondaryAssembly_Click
        /// <summary>
        /// Same pattern as the main-assembly handler: disable, then queue a task that re-enables at
        /// the end.
        /// </summary>
        private void miShowMainAndSecondaryAssembly_Click(Object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            { miShowMainAndSecondaryAssembly_Task(sender, e); }, ModelessDomainName);
        }

        /// <summary>
        /// Resolves the main assembly the same way as miShowMainAssembly_Task, then shows and
        /// selects every assembly of the main type. Nothing happens, with no message, when that set
        /// is empty.
        /// </summary>
        private void miShowMainAndSecondaryAssembly_Task(Object sender, RoutedEventArgs e)
        {
            try
            {
                var assemblies = FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_docH.ActiveUiDocument,
                                                                                    Ac.Mui.Localization.GetString(
                                                                                        "messageSlectAssemblyToUpdate"),
                                                                                    true);
                if (!assemblies.IsNullOrEmptyIList())
                {
                    var mainandsecondary = new MainAssemblyAndCopies(assemblies.FirstOrDefault(),
                                                                         FramingAssemblyManagerUtils.
                                                                              GetMainAssemblieByOwningViews);
                    if (mainandsecondary != null && !mainandsecondary.AllAssembliesOfMainType.IsNullOrEmptyIList())
                    {
                        // The assemblies are cast to Element so the element-list extension can
                        // show and select them together.
                        mainandsecondary.AllAssembliesOfMainType.Cast<Element>().ToList().ShowAndSelectElements();
                    }
                }


            }
            catch
            {
            }
            IsEnabled = true;
        }
        #endregion
        #region miIsolateSelectedAssemblies_Click
        /// <summary>
        /// Uses the ExternalEvent variant of TaskExecutor, unlike the two show handlers.
        /// </summary>
        private void miIsolateSelectedAssemblies_Click(Object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModlessWithExternalEvent(() =>
            { miIsolateSelectedAssemblies_Task(sender, e); }, ModelessDomainName);
        }

        /// <summary>
        /// Clears the selection, then gathers every selected assembly's members plus the assembly
        /// element itself and isolates the combined list. Each assembly has its own try block, so
        /// one that fails is skipped and the rest are still collected.
        /// </summary>
        private void miIsolateSelectedAssemblies_Task(Object sender, RoutedEventArgs e)
        {
            try
            {
                var assemblies = FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_docH.ActiveUiDocument,
                                                                                    Ac.Mui.Localization.GetString(
                                                                                        "messageSlectAssemblyToUpdate"),
                                                                                    true);
                if (!assemblies.IsNullOrEmptyIList())
                {

                    _docH.ActiveUiDocument.ClearSelection();

                    var elements = new List<Element>();
                    foreach(var assembly in assemblies)
                    {
                        try
                        {
                            // Members are added before the assembly so the id check below can see
                            // whether the assembly element is already among them.
                            var members = assembly.GetMembers();
                            if (!members.IsNullOrEmptyIList())
                            {
                                elements.AddRange(members);
                            }

                            // The check runs over everything collected so far, so each assembly
                            // element is added at most once even when it appears in several
                            // members lists.
                            if (!elements.Any(x => x.Id == assembly.Id))
                            {
                                elements.Add(assembly);
                            }
                        }
                        catch
                        {
                        }
                      
                    }
                    // All collected elements are isolated in one call to the shared view
                    // controller.
                    _elementViewController.InitIsolateElements(elements);
                }


            }
            catch
            {
            }
            IsEnabled = true;
        }
        #endregion
        #region miUnhideAssemblies_Click
        /// <summary>
        /// Queued through the ExternalEvent variant like the isolate handler; the task re-enables
        /// the window.
        /// </summary>
        private void miUnhideAssemblies_Click(Object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModlessWithExternalEvent(() =>
            { miUnhideAssemblies_Task(sender, e); }, ModelessDomainName);
        }

        /// <summary>
        /// Restores elements hidden through the view controller; exceptions are swallowed and the
        /// window is re-enabled afterwards.
        /// </summary>
        private void miUnhideAssemblies_Task(Object sender, RoutedEventArgs e)
        {
            try
            {
                _elementViewController.UnhideHiddenElementsWithTask();
            }
            catch
            {
            }
            IsEnabled = true;
        }
        #endregion
        #endregion

        /// <summary>
        /// Copies the three identity flags from GLOBAL_SETTINGS into the config and persists it,
        /// then restores hidden elements through the task-based path. Because both steps share one
        /// try block, an exception while persisting skips the restore. The closing is never
        /// cancelled.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                var config = ToolSettings.GetConfig();
                config.ModelGroupsAffectsFrameHostIdentity =
                         GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity;
                config.ModelGroupsInstanceAffectsFrameHostIdentity =
                         GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity;
                config.AllHostAreUniqueInGroup =
                         GLOBAL_SETTINGS.AllHostAreUniqueInGroup;
                config.Persist();
                DocumentIsAboutToChange(false);
            }
            catch
            {
            }

        }
    }

    /// <summary>
    /// Gives MenuItem containers the "MenuItemBaseStyle" resource, looked up from the owning
    /// ItemsControl; other items fall back to the base selector. FindResource throws if that key
    /// cannot be found from the ItemsControl.
    /// </summary>
    public class MyStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            var lst = ItemsControl.ItemsControlFromItemContainer(container);
            var index = lst.ItemContainerGenerator.IndexFromContainer(container);
            if (item is MenuItem)
            {
                return (Style)lst.FindResource("MenuItemBaseStyle");
            }
            return base.SelectStyle(item, container);
        }
    }

    #region TooltipConverter
    /// <summary>
    /// A pass-through converter that can be used inline in XAML: ProvideValue returns this
    /// instance. Convert returns the value unchanged, and ConvertBack returns Binding.DoNothing so
    /// updates from target to source are ignored.
    /// </summary>
    class TooltipConverter : MarkupExtension, IValueConverter
    {
        public TooltipConverter()
        {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
    #endregion
}
