/*
 * Tracks user actions in a WPF window for Google Analytics. AttachGATrakcingToWindow creates a
 * helper for the window, and that helper walks the window's visual tree on every layout pass,
 * subscribing once to each button, toggle button and combo box it has not seen yet. Each handler
 * builds an event name from the control (its content, name, parent chain or selected item) and
 * context text from the window title, the selected list item, the selected tab headers and the
 * nearest headered parent. It cleans both with FormatName and sends them. AdditionalInfo and
 * OwnerInfo are static and shared by every helper; when the window closes, Dispose runs after a
 * short delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    public partial class Ga4TrackerHelper : IDisposable
    {
        /// <summary>
        /// The window being tracked; Dispose sets it to null.
        /// </summary>
        private Window _window;
        /// <summary>
        /// Controls already subscribed to, so the many LayoutUpdated passes attach a handler to
        /// each control at most once.
        /// </summary>
        private HashSet<FrameworkElement> _trackedElements;
        /// <summary>
        /// Every FrameworkElement of the window's visual tree, refreshed on each layout pass; the
        /// tab and list lookups read this snapshot rather than walking the tree again.
        /// </summary>
        private List<FrameworkElement> _windowElements;
        /// <summary>
        /// When true, OwnerInfo is appended to each event's context text.
        /// </summary>
        private bool _addOwner = false;
        /// <summary>
        /// Static, so all helpers and windows share it; handlers overwrite it before sending and
        /// SendEvent empties it afterwards.
        /// </summary>
        public static string AdditionalInfo { get; set; } = "None";
        public static string OwnerInfo { get; set; } = "";

        /// <summary>
        /// Leaves every field at its default, while the tracking methods read _window and
        /// _trackedElements, so tracking goes through the other constructor.
        /// </summary>
        public Ga4TrackerHelper()
        {

        }

        public Ga4TrackerHelper(Window window, bool addOwner)
        {
            _window = window;
            _trackedElements = new HashSet<FrameworkElement>();
            _windowElements = new List<FrameworkElement>();
            _addOwner = addOwner;
        }

        /// <summary>
        /// The helper is not returned; it stays reachable through the handlers it subscribes on the
        /// window.
        /// </summary>
        public static void AttachGATrakcingToWindow(Window window, bool addOwner = false)
        {
            var gAHelper = new Ga4TrackerHelper(window, addOwner);
            if (window != null)
            {
                gAHelper.AttachElementTracking();
            }
            gAHelper.DisposeGAHelperOnWindowClose();
        }

        private void AttachElementTracking()
        {
            // LayoutUpdated fires after each layout pass, so controls that appear later, such as
            // expanded templates or new items, are picked up on a later pass.
            _window.LayoutUpdated += (sender, e) =>
            {
                _windowElements = FindElements<FrameworkElement>(_window).ToList();
                foreach (var element in _windowElements)
                {
                    try
                    {
                        if (!_trackedElements.Contains(element))
                        {
                            // CheckBox and RadioButton derive from ToggleButton, so they take the
                            // second branch. The toggle inside a ComboBox template also lands
                            // there, and its handler returns early for that case.
                            if (element is System.Windows.Controls.Button)
                            {
                                _trackedElements.Add(element);
                                (element as System.Windows.Controls.Button).Click += GATrackButtonClick;
                            }
                            else if (element is System.Windows.Controls.Primitives.ToggleButton)
                            {
                                _trackedElements.Add(element);
                                (element as System.Windows.Controls.Primitives.ToggleButton).Click += GATrackToggleButtonChecked;
                            }
                            else if (element is System.Windows.Controls.ComboBox)
                            {
                                _trackedElements.Add(element);
                                (element as System.Windows.Controls.ComboBox).SelectionChanged += GATrackComboBoxSelection;
                            }

                        }
                    }
                    catch { }

                }
            };
        }

        private void DisposeGAHelperOnWindowClose()
        {
            // Dispose runs 100 ms after the window closes, in a task continuation rather than
            // inside the Closed handler.
            _window.Closed += (sender, e) =>
                 Task.Delay(100).ContinueWith(_ =>
                 {
                     Dispose();
                 }); ;
        }

        public void GATrackButtonClick(object sender, RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            string windowTitle = GetSourceWindowTitle(button);
            string sourceListTitle = GetSourceListTitle(button);
            string tabTitle = GetSourceTabTitle(button);
            // GetSourceParent gives a chain of type names ending in the root's DataContext text,
            // and FormatParentName keeps only the part after its last dot.
            string parentName = FormatParentName(GetSourceParent(sender) ?? "");
            string parentHeader = GetSourceParentHeader(button);
            string buttonName = FormatButtonName(button);
            // Example: a window whose DataContext prints as "My.App.SettingsVM", with a button
            // whose content is "Save all", gives "Settings" + "SaveallBtn".
            string eventName = $"{parentName}{buttonName}";
            eventName = FormatName(eventName);

            AdditionalInfo = $"{windowTitle}{sourceListTitle}{tabTitle}{parentHeader}";
            if (_addOwner)
                AdditionalInfo += OwnerInfo;

            AdditionalInfo = FormatName(AdditionalInfo);
            SendEvent(eventName, AdditionalInfo);
        }

        public void GATrackToggleButtonChecked(object sender, RoutedEventArgs e)
        {
            // combobox item check is in the combobox event tracking.
            if (((sender as FrameworkElement).TemplatedParent as System.Windows.Controls.ComboBox) != null)
                return;

            var toggleButton = sender as System.Windows.Controls.Primitives.ToggleButton;
            string windowTitle = GetSourceWindowTitle(toggleButton);
            string sourceListTitle = GetSourceListTitle(toggleButton);
            string tabTitle = GetSourceTabTitle(toggleButton);
            string parentName = FormatParentName(GetSourceParent(sender) ?? "");
            string parentHeader = GetSourceParentHeader(toggleButton);
            string buttonName = FormatToggleButtonName(toggleButton);
            string eventName = $"{parentName}{buttonName}";
            eventName = FormatName(eventName);

            AdditionalInfo = $"{windowTitle}{sourceListTitle}{tabTitle}{parentHeader}";
            if (_addOwner)
                AdditionalInfo += OwnerInfo;

            AdditionalInfo = FormatName(AdditionalInfo);
            SendEvent(eventName, AdditionalInfo);
        }

        /// <summary>
        /// SelectionChanged also fires when code sets the selection; only changes made while the
        /// dropdown is open are sent, which is the case when the user picks from the list.
        /// </summary>
        public void GATrackComboBoxSelection(object sender, RoutedEventArgs e)
        {
            var combobox = sender as System.Windows.Controls.ComboBox;
            if (combobox.IsDropDownOpen)
            {
                string windowTitle = GetSourceWindowTitle(combobox);
                string sourceListTitle = GetSourceListTitle(combobox);
                string tabTitle = GetSourceTabTitle(combobox);
                string parentHeader = GetSourceParentHeader(combobox);
                string comboboxName = FormatComboBoxName(combobox);
                string comboboxSelectedValue = GetComboBoxSelectedValue(combobox);
                // Example: a combo box named "levelComboBox" with the item "Level 1" chosen gives
                // "levelCoBxLevel 1", which FormatName turns into "levelCoBxLevel1".
                string eventName = $"{comboboxName}{comboboxSelectedValue}";
                eventName = FormatName(eventName);

                AdditionalInfo = $"{windowTitle}{sourceListTitle}{tabTitle}{parentHeader}";
                if (_addOwner)
                    AdditionalInfo += OwnerInfo;

                AdditionalInfo = FormatName(AdditionalInfo);
                SendEvent(eventName, AdditionalInfo);
            }
        }


        private string GetSourceWindowTitle(FrameworkElement element)
        {
            var topWindowTitle = string.Empty;
            if (_window != null)
            {
                // Walks up the visual tree to the nearest Window; where none lies above the
                // element, the title is null, and string interpolation later treats it as empty.
                var windoe = FindVisualParent<System.Windows.Window>(element);
                topWindowTitle = windoe?.Title;
            }
            return topWindowTitle;
        }


        private string GetSourceTabTitle(FrameworkElement element)
        {
            var topTabTitle = string.Empty;
            if (_window != null)
            {
                // Reads the whole-window snapshot, not the element's own ancestors, so the
                // selected tabs found may be anywhere in the window.
                var tabItems = FindElementsInActiveWindow<System.Windows.Controls.TabItem>()
                    .Where(x => x.IsSelected).ToList();

                // Goes backwards through the depth-first snapshot, so inner selected tabs come
                // before the outer ones. For example, a selected outer tab "Settings" with a
                // selected inner tab "Advanced" gives "AdvancedSettings".
                for (int i = tabItems.Count - 1; i >= 0; i--)
                {
                    if (tabItems[i]?.Header is string && tabItems[i]?.Header.ToString() != "")
                    {
                        topTabTitle += tabItems[i]?.Header.ToString();
                        continue;
                    }

                    // Non-string headers, and empty string headers, add the header's DisplayName
                    // property when it is a string, and otherwise add nothing.
                    var propVal = GetPropertyValue<string>(tabItems[i]?.Header, "DisplayName");
                    topTabTitle += propVal ?? string.Empty;
                }
            }
            return topTabTitle;
        }

        private string GetSourceListTitle(FrameworkElement element)
        {
            var sourceListTitle = string.Empty;

            if (_window != null)
            {
                // Takes the first selected ListViewItem anywhere in the window; its content's Name
                // property is used only when it is a string.
                var item = FindElementsInActiveWindow<System.Windows.Controls.ListViewItem>()
                    .Where(x => x.IsSelected).FirstOrDefault();

                sourceListTitle = GetPropertyValue<string>(item?.Content, "Name") ?? string.Empty;
            }
            return sourceListTitle;
        }


        /// <summary>
        /// Recurses up the logical Parent chain, joining full type names. At the root, a non-null
        /// DataContext's text replaces the root's type name. Example: Button under Grid under a
        /// Window gives "System.Windows.Controls.ButtonSystem.Windows.Controls.Grid" followed by
        /// the DataContext text, or by "System.Windows.Window" when there is none.
        /// </summary>
        private string GetSourceParent(object element, int parentLevel = 0)
        {
            string topParentType = $"{element?.GetType()}";

            if (element is FrameworkElement)
            {
                if ((element as FrameworkElement).Parent != null)
                {
                    topParentType += $"{GetSourceParent((element as FrameworkElement).Parent, parentLevel + 1)}";
                }
                else
                {
                    if ((element as FrameworkElement).DataContext != null)
                        topParentType = (element as FrameworkElement).DataContext.ToString();
                }
            }

            return topParentType;
        }

        private string GetSourceParentHeader(FrameworkElement element)
        {
            var sourceParentHeader = string.Empty;

            // The nearest HeaderedContentControl above the element, such as a TabItem, Expander or
            // GroupBox.
            var topHeadedParent = FindVisualParent<HeaderedContentControl>(element);
            if (topHeadedParent != null)
            {
                sourceParentHeader = topHeadedParent.Header?.ToString() ?? string.Empty;
            }
            return sourceParentHeader;
        }

        /// <summary>
        /// Takes string content plus "Btn", otherwise the control's Name, otherwise the text of the
        /// first Label or TextBlock inside it. Examples: "okButton" becomes "okBtn", and content
        /// "Apply" becomes "ApplyBtn".
        /// </summary>
        public static string FormatButtonName(System.Windows.Controls.Button button)
        {
            string buttonName = (button.Content is string) ? (button.Content as string) + "Btn" : button.Name;
            if (string.IsNullOrEmpty(buttonName))
            {
                buttonName = GetChildText(button);
            }
            buttonName = buttonName.Replace(" ", "");
            buttonName = buttonName.Replace("Button", "Btn");
            buttonName = buttonName.Replace("button", "Btn");

            if (!buttonName.Contains("Btn"))
            {
                buttonName += "Btn";
            }
            return buttonName;
        }

        private string FormatToggleButtonName(System.Windows.Controls.Primitives.ToggleButton toggleButton)
        {
            string buttonName = toggleButton.Content is string ? toggleButton.Content as string : toggleButton.Name;

            buttonName = buttonName.Replace(" ", "");
            if (buttonName == null || buttonName == "")
            {
                buttonName = GetPropertyValue<string>((toggleButton.DataContext), "Name") ?? string.Empty;
            }
            if (toggleButton is System.Windows.Controls.CheckBox)
            {
                buttonName = buttonName.Replace("CheckBox", "Chk");
                buttonName = buttonName.Replace("checkBox", "Chk");
                if (!buttonName.Contains("Chk"))
                {
                    buttonName += "Chk";
                }

                // Click is raised after the toggle, so IsChecked already holds the new state.
                // Content "Show grid" gives "ShowgridChk" when checked and "ShowgridUnChk" when
                // unchecked; a null (indeterminate) state keeps "Chk".
                if (toggleButton.IsChecked == false)
                {
                    buttonName = buttonName.Replace("Chk", "UnChk");
                }
            }
            else
            {
                // Any other toggle button, radio buttons included, just gets "Tgl" appended.
                buttonName += "Tgl";
            }

            return buttonName;
        }

        private string FormatComboBoxName(System.Windows.Controls.ComboBox comboBox)
        {
            string comboBoxName = comboBox.Name;

            comboBoxName = comboBoxName.Replace(" ", "");
            comboBoxName = comboBoxName.Replace("ComboBox", "CoBx");
            comboBoxName = comboBoxName.Replace("comboBox", "CoBx");

            if (!comboBoxName.Contains("CoBx"))
            {
                comboBoxName += "CoBx";
            }

            return comboBoxName;
        }

        private string GetComboBoxSelectedValue(System.Windows.Controls.ComboBox comboBox)
        {
            var selectItemName = string.Empty;
            var selectedItem = comboBox.SelectedItem;

            // Tries the string properties Name, DisplayName, ConfigurationName, Description, Value
            // and ValueKPROP in that order, then falls back to ToString. With no selected item,
            // every lookup gives null and the ToString exception is caught, so null is returned.
            selectItemName = GetPropertyValue<string>(selectedItem, "Name");
            if (string.IsNullOrEmpty(selectItemName))
            {
                selectItemName = GetPropertyValue<string>(selectedItem, "DisplayName");
            }
            if (string.IsNullOrEmpty(selectItemName))
            {
                selectItemName = GetPropertyValue<string>(selectedItem, "ConfigurationName");
            }
            if (string.IsNullOrEmpty(selectItemName))
            {
                selectItemName = GetPropertyValue<string>(selectedItem, "Description");
            }
            if (string.IsNullOrEmpty(selectItemName))
            {
                selectItemName = GetPropertyValue<string>(selectedItem, "Value");
            }
            if (string.IsNullOrEmpty(selectItemName))
            {
                selectItemName = GetPropertyValue<string>(selectedItem, "ValueKPROP");
            }
            if (string.IsNullOrEmpty(selectItemName))
            {
                try
                {
                    return selectedItem.ToString();
                }
                catch { }
            }

            return selectItemName;
        }

        /// <summary>
        /// Example: "My.App.SettingsVM" keeps "SettingsVM", which FormatName turns into "Settings".
        /// </summary>
        public static string FormatParentName(string parent)
        {
            return FormatName(
                (parent.Split('.').LastOrDefault() ?? "")
            );
        }

        public static string FormatName(string name)
        {
            // Removes fixed fragments, then "View" unless it is followed by "s", then "VM",
            // underscores, dashes, brackets, parentheses, slashes, bars, spaces and line breaks,
            // all case-sensitively. Example: "Main_View (Levels)" becomes "MainLevels", while
            // "Views" stays as it is.
            return Regex.Replace((name.Replace("TreeViewNodeProvider", "")
                            .Replace("DisplayNameKey", "")
                            .Replace("CustomConnectionBase", "")
                            .Replace("RuleParameterExtended", "")
                            .Replace("NameIRuleParameterProviderExtended", "")
                            .Replace("ScrollerWINDOWWIDTH", "")
                            .Replace("String", "")
                            .Replace("TextNotes", "")
                            .Replace("VConnectionsrule", "")
                        ), "View(?!s)", "")
                            .Replace("VM", "")
                            .Replace("__", "")
                            .Replace("_", "")
                            .Replace("-", "")
                            .Replace("[", "")
                            .Replace("]", "")
                            .Replace("(", "")
                            .Replace(")", "")
                            .Replace("/", "")
                            .Replace("|", "")
                            .Replace(" ", "")
                            .Replace("  ", "")
                            .Replace("\n", "")
                            .Replace("\r", "")
                            ;
        }

        /// <summary>
        /// Example: "cExportLevels" becomes "ExportLevelsCmd"; only a lowercase leading "c" is
        /// removed, and "Cmd" is not added twice.
        /// </summary>
        public static string FormatCommandName(string name)
        {
            name = FormatName(name);
            if (name.StartsWith("c"))
                name = name.Substring(1);

            if (!name.EndsWith("Cmd"))
                name += "Cmd";

            return name;
        }


        private void SendEvent(string eventName, string additionalInfo)
        {
            // The event name and context text go to Ga4Helper as one success event.
            Ga4Helper.SendSuccessEventToGa(eventName, additionalInfo);

            // reset additional info so they do not accumulate on nested items.
            AdditionalInfo = "";

            return;
        }

        /// <summary>
        /// Calls Ga4Helper.SendEvents before dropping the references. Emptying the static
        /// AdditionalInfo affects every helper, not only this one.
        /// </summary>
        public void Dispose()
        {
            Ga4Helper.SendEvents();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _window = null;
                _trackedElements = null;
                AdditionalInfo = "";
            }
        }

        /// <summary>
        /// Looks up a public instance property by name through reflection. It returns default when
        /// the object is null, the property is missing, or the value is not a T; for example, an
        /// int Name property gives null for string.
        /// </summary>
        private static T GetPropertyValue<T>(object obj, string propName)
        {
            var value = obj?.GetType().GetProperty(propName)?.GetValue(obj, null);
            return value is T t ? t : default(T);
        }

        /// <summary>
        /// Pre-order depth-first walk that includes the starting element itself and every
        /// descendant of type T.
        /// </summary>
        private IEnumerable<T> FindElements<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;

            if (parent is T t)
                yield return t;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                foreach (var descendant in FindElements<T>(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Reads the snapshot from the latest layout pass; before the first pass it is the empty
        /// list set by the constructor.
        /// </summary>
        private IEnumerable<T> FindElementsInActiveWindow<T>()
        => _windowElements.OfType<T>();

        /// <summary>
        /// Returns the first Label or TextBlock met depth first, so a child's descendants are
        /// searched before its later siblings.
        /// </summary>
        private static string GetChildText(FrameworkElement parent)
        {
            if (parent == null)
                return string.Empty;

            foreach (FrameworkElement element in FindVisualChildren<FrameworkElement>(parent))
            {
                if (element is System.Windows.Controls.Label label)
                    return label.Content?.ToString() ?? string.Empty;

                if (element is System.Windows.Controls.TextBlock textBlock)
                    return textBlock.Text ?? string.Empty;
            }

            return string.Empty;
        }



        /// <summary>
        /// Unlike FindElements, this walk leaves out the starting element and yields only its
        /// descendants.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int childIndex = 0; childIndex < count; ++childIndex)
            {
                var child = VisualTreeHelper.GetChild(parent, childIndex);
                if (child is T t)
                    yield return t;

                foreach (var childOfChild in FindVisualChildren<T>(child))
                    yield return childOfChild;
            }
        }

    }
}
