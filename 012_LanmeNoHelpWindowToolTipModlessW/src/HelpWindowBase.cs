/*
 * Base window for dialogs that take part in hover help. When its chrome help button is pressed, it
 * toggles the shared help window through HelpWindowController. While that window is shown, it
 * hooks MouseEnter on every descendant marked with IsHelperKey. Hovering a marked control builds a
 * key from the form function name and the control's name, and after a 700 ms debounce publishes it
 * for the view model to load. LayoutUpdated rescans the tree so controls added later get hooked,
 * and the window's position is published so the help window sits at its right edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LanmeNo.HelpWindow.Events;
using LanmeNo.Wpf.Common;
using Prism.Events;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public class HelpWindowBase : Window
    {
        /// <summary>
        /// Identifies this window in the help-button event, which is broadcast to every window;
        /// each instance gets a new value unless it is set from outside.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        private string _formFunctionName;
       
        
        public Guid Guid
        {
            get => _guid;
            set => _guid = value;
        }

        public string FormFunctionName
        {
            get => _formFunctionName;
            set => _formFunctionName = value;
        }

        /// <summary>
        /// Replaced by the payload of this window's own help-button press. Its FormFunctionName is
        /// the prefix of every help key built on hover.
        /// </summary>
        private PressWindowsChromeHelpButtonPayload _payload = new PressWindowsChromeHelpButtonPayload();
        /// <summary>
        /// The controls currently hooked. The list is kept so their handlers can be removed and so
        /// it can be compared with a fresh scan.
        /// </summary>
        private List<FrameworkElement> fwElements = new List<FrameworkElement>();
        /// <summary>
        /// The pointer must rest on a control for 700 ms before the help text changes.
        /// </summary>
        private Debouncer _interactiveHelpExecuteDeboucer = new Debouncer(700);

        public HelpWindowBase()
        {
            // Every HelpWindowBase subscribes to the same event, so the handler filters by Guid.
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<PressWindowsChromeHelpButtonEvent>()
                .Subscribe(WindowsChromeHelpButtonPressed);
            this.Loaded += HelpWindowBase_Loaded;
            this.Closing += ViewClosing;
        }

        private void HelpWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            // If help is already shown when this dialog opens, its controls are hooked right away.
            SetTriggerOnOpenned();
        }

        private void ViewClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Hide toggles the controller's state, so this check makes sure a closing dialog
                // hides the help window rather than showing it.
                if (HelpWindowController.Instance.IsShown())
                {
                    HelpWindowController.Instance.Hide(this);
                }
            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Finds all children with a name and a mart helper property in a WPF form.
        /// </summary>
        private IEnumerable<FrameworkElement> FindVisualChildren(DependencyObject depObj)
        {
            // Depth-first walk in which a qualifying child is yielded before its descendants.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (IsFrameworkEementAndHasName(child) || (HasNamePropertySet(child)))
                    {
                        yield return child as FrameworkElement;
                    }
                    foreach (DependencyObject childOfChild in FindVisualChildren(child))
                    {
                        yield return childOfChild as FrameworkElement;
                    }
                }
            }
        }

        private bool HasNamePropertySet(DependencyObject child)
        {
            // NameProperty defaults to an empty string, so the null check passes unless the value
            // was set to null, and the helper flag decides.
            if (NameProperties.GetNameProperty(child) != null && HelperProperties.GetIsHelperKey(child))
            {
                return true;
            }
            return false;
        }

        private bool IsFrameworkEementAndHasName(DependencyObject child)
        {
            var frameworkElement = child as FrameworkElement;
            return frameworkElement != null && !string.IsNullOrWhiteSpace(frameworkElement.Name);
        }

        private void SetTriggerOnOpenned()
        {
            if (HelpWindowController.Instance.IsShown())
            {
                SetTriggerEvent();
                LayoutUpdated += OnLayoutUpdated;
            }
        }

        private void SetTriggerEvent()
        {
            foreach (var control in FindVisualChildren(this))
            {
                // The scan also returns named controls that are not marked; only marked controls
                // get the hover handler.
                if (HelperProperties.GetIsHelperKey(control))
                {
                    SetTriggerEvent(control);
                    fwElements.Add(control);
                }
            }
        }

        private void SetTriggerEvent(FrameworkElement control)
        {
            control.MouseEnter += Control_MouseEnter;
        }

        private void Control_MouseEnter(object sender, MouseEventArgs e)
        {
            var control = e.OriginalSource as FrameworkElement;

            if (control != null)
            {
                control.MouseLeave -= Control_MouseLeave;
                control.MouseLeave += Control_MouseLeave;
                var formFunctionName = _payload.FormFunctionName ?? _formFunctionName;
                // For example, form function "Walls" and a control named "HeightBox" give
                // "Walls_HeightBox". A control without a Name uses its NameProperty with the
                // spaces removed, so "Wall Height" gives "Walls_WallHeight".
                var key = !string.IsNullOrEmpty(control.Name)
                    ? formFunctionName + "_" + control.Name
                    : formFunctionName + "_" + NameProperties.GetNameProperty(control).Replace(" ", "");

                // Each hover restarts the wait, so only the control the pointer stays on gets
                // published.
                _interactiveHelpExecuteDeboucer.Debounce(() => InteractiveHelpExecute(key));
            }

        }

        private void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving a control before the delay ends drops its pending update.
            _interactiveHelpExecuteDeboucer.Cancel();
        }

        /// <summary>
        /// Unhooks MouseEnter from every tracked control and empties the list, so a rescan does not
        /// attach handlers twice.
        /// </summary>
        private void RemoveTriggers()
        {
            foreach (var control in fwElements)
            {
                control.MouseEnter -= Control_MouseEnter;
            }
            fwElements.Clear();
        }

       
        /// <summary>
        /// Called from the debouncer, so it runs on a thread-pool thread.
        /// </summary>
        private void InteractiveHelpExecute(string param)
        {
            this.UpdatePayload(param?.ToString());
        }

        private void UpdatePayload(string param)
        {
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<UpdateToolTipHelpWindowEvent>().Publish(new UpdateToolTipHelpWindowPayload()
            {
                HelpKey = param
            });
        }

        private void OnLayoutUpdated(object? sender, EventArgs e)
        {
            try
            {
                // All controls are rehooked whenever the hooked list differs in order or content
                // from a new scan of the tree.
                if (HelpWindowController.Instance.IsShown() && !fwElements.SequenceEqual(FindVisualChildren(this)))
                {
                    RemoveTriggers();
                    SetTriggerEvent();
                }
            }
            catch (Exception)
            {
                
            }
        }

        private void WindowsChromeHelpButtonPressed(PressWindowsChromeHelpButtonPayload payload)
        {
            try
            {
                // The event reaches every open HelpWindowBase; only the window with the matching
                // Guid continues.
                if (payload.ViewId != _guid)
                    return;

                // Shows the help window owned by this dialog, or hides it if it is already shown.
                HelpWindowController.Instance.ShowOrHide(this);

                if (HelpWindowController.Instance.IsShown())
                {
                    _payload = payload;
                    // The hooked list is empty at this point, so it differs from the scan and the
                    // controls get hooked on the next layout pass.
                    LayoutUpdated -= OnLayoutUpdated;
                    LayoutUpdated += OnLayoutUpdated;

                    HelpWindowLocationChanged();

                }
            }
            catch (Exception )
            {

            }
        }

        private void HelpWindowLocationChanged()
        {
            // Left is this window's right edge, so the help window is placed next to it.
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<MainWindowLocationChangedEvent>().Publish(new MainWindowLocationChangedPayload()
            {
                Top = Top,
                Left = Left + ActualWidth
            });
        }

        /// <summary>
        /// Public handlers meant for a dialog's LocationChanged and SizeChanged events, so the help
        /// window stays aligned.
        /// </summary>
        public void TreeConfigMainWindow_OnLocationChanged(object sender, EventArgs e)
        {
            HelpWindowLocationChanged();
        }

        private void GetWindowLocation(string eventName)
        {
            HelpWindowLocationChanged();
        }

        public void TreeConfigMainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            HelpWindowLocationChanged();
        }
    }
}
