/*
 * Lazily created singleton that owns the one help view and a two-state machine that shows or hides
 * it. Each ChangeState call performs the action of the current state and returns the opposite
 * state. ShowWindowState shows the view owned by the calling dialog; HideWindowState clears the
 * owner and hides the view. When the view itself closes, the singleton is dropped, so the next
 * access to Instance builds a new controller and view.
 */
using System.ComponentModel;
using System.Windows;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    internal class HelpWindowController
    {
        private static HelpWindowController _instance;
        private FormState _windowState;

        public static HelpWindowController Instance
        {
            get
            {
                // The lock makes creation and reset atomic across threads.
                lock (_lockObject)
                {
                    if (_instance == null)
                    {
                        _instance = new HelpWindowController();
                    }
                    return _instance;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _instance = value;
                }
            }
        }

        private HelpWindowController()
        {
            var window = new TooltipModelessView();
            // Starts in the state whose next action is showing, so IsShown is false at first.
            _windowState = new ShowWindowState(window);
            window.Closing += HelpWindow_Closing;
        }

        private void HelpWindow_Closing(object? sender, CancelEventArgs e)
        {
            // A closed window cannot be shown again, so clearing the instance makes the next
            // access create a new view.
            Instance = null;
        }

        public bool IsShown()
        {
            return _windowState.IsShown();
        }

        /// <summary>
        /// Hide toggles exactly like ShowOrHide, so callers check IsShown first when they only want
        /// to hide.
        /// </summary>
        public void Hide(HelpWindowBase callingWindow)
        {
            _windowState = _windowState.ChangeState(callingWindow);
        }

        public void ShowOrHide(HelpWindowBase callingWindow)
        {
            _windowState = _windowState.ChangeState(callingWindow);
        }

        private static object _lockObject = new object();

    }
    /// <summary>
    /// IsShown is false unless overridden; only HideWindowState, which is reached after showing,
    /// returns true.
    /// </summary>
    internal abstract class FormState
    {
        protected Window _window;

        public abstract FormState ChangeState(Window callingWindow);

        public virtual bool IsShown()
        {
            return false;
        }
    }

    internal class ShowWindowState : FormState
    {
        public ShowWindowState(Window window)
        {
            _window = window;
        }

        public override FormState ChangeState(Window callingWindow)
        {
            // Making the dialog the owner keeps the help window above that dialog and minimizes it
            // along with it.
            _window.Owner = callingWindow;
            _window.Show();
            return new HideWindowState(_window);
        }
    }

    internal class HideWindowState : FormState
    {
        public HideWindowState(Window window)
        {
            _window = window;
        }

        public override FormState ChangeState(Window callingWindow)
        {
            _window.Owner = null;
            _window.Hide();
            return new ShowWindowState(_window);
        }

        public override bool IsShown()
        {
            return true;
        }
    }
}
