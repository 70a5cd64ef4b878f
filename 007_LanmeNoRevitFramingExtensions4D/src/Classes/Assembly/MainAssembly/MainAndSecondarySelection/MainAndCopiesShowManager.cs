/*
 * Shows one modeless WindowShowAssemblies window over Revit and keeps it in step with Revit's
 * Idling, view and document events. ShowFloatingMenu builds the window and subscribes the
 * handlers, but the window only appears on a later Idling tick. Work sent from the window through
 * the task executor waits in a shared queue, and Idling runs one task per tick while the window is
 * open. After the window closes, the next Idling runs every remaining task, clears fSA and
 * unsubscribes. Closing a document, or activating a view whose document hash code differs from the
 * current one, closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Common.UI;
using LanmeNo.CommonControls.Models.Commands;
using LanmeNo.Wpf.Preload;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    public class MainAndCopiesShowManager
    {
        /// <summary>
        /// Starts true so the first ShowFloatingMenu call can open a window. It becomes false once
        /// the window is set up and true again when the window's Closed event fires or setup fails.
        /// </summary>
        protected bool Closed = true;

        /// <summary>
        /// Being static, the window reference is shared by every instance of the manager, while
        /// Closed and CanShowForm belong to each instance.
        /// </summary>
        public static WindowShowAssemblies fSA;


        /// <summary>
        /// Windows are added on show; IsWindowAlreadyOpened counts only entries that are still
        /// visible, so closed windows left here don't block a reopen.
        /// </summary>
        public static List<Window> ActiveWindows = new List<Window>();

        protected bool CanShowForm;
        public static string ModelessDomainName = "9276CF2A-7A02-4B05-AA72-7362A36BFEFE";




        private static Queue<Action> _tasks = new Queue<Action>();

        public static Queue<Action> Tasks
        {
            get => _tasks;
            set => _tasks = value;
        }

        /// <summary>
        /// Registered with TaskExecutor as the modeless executor, so work sent from the window is
        /// queued here instead of running at once, and Idling later runs it.
        /// </summary>
        public static void EnqueueTask(Action task)
        {
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }
        }





        public bool IsWindowAlreadyOpened(string caption)
        {
            try
            {
                // A null list, a null entry or a hidden window all give false; only a visible
                // window whose title equals the caption exactly counts.
                if (ActiveWindows?.FindAll(x => x?.Title == caption)?.Any(w => w.IsVisible) == true) return true;
            }
            catch
            {
                // ignored
            }

            return false;
        }


        public void ShowFloatingMenu(UIApplication uiApp, ActionCommandProvider commandProvider, string caption,
            double width = 400)
        {
            try
            {
                if (Closed && !IsWindowAlreadyOpened(caption))
                {

                    TaskExecutor.SetModellesTaskExecutor(EnqueueTask, ModelessDomainName);

                    fSA = new WindowShowAssemblies(uiApp, commandProvider);
                    // Line breaks in the caption become spaces, so "Main" + NewLine + "Copies" is
                    // titled "Main Copies".
                    fSA.Title = caption.Replace(Environment.NewLine, " ");
                    fSA.ModelessDomainName = ModelessDomainName;

                    fSA.Closed += fSA_Closed;

                    fSA.Width = width;


                    // The window is not shown in this method; the Idling handler shows it on the
                    // next tick.
                    uiApp.Idling += revitApp_Idling;

                    uiApp.ViewActivated += revitApp_ViewActivated;
                    uiApp.ViewActivating += revitApp_ViewActivating;
                    uiApp.Application.DocumentClosing += Application_DocumentClosing;
                    uiApp.Application.DocumentClosed += Application_DocumentClosed;

                    Closed = false;
                    CanShowForm = true;

                    new ModlessWindowDocumentChangingHelper(fSA, uiApp);


                    ActiveWindows.Add(fSA);
                }
            }
            catch (Exception ex)
            {
                // Rolls back the partial setup and resets the flags so a later call can try again,
                // then reports the error to the user.
                Unsubscribe(uiApp);
                if (fSA != null) fSA.Closed -= fSA_Closed;
                fSA = null;
                Closed = true;
                CanShowForm = false;

                TaskDialog.Show(caption ?? string.Empty, ex.Message);
            }
        }

        private void fSA_Closed(object sender, EventArgs e)
        {
            Closed = true;
        }

        private void Unsubscribe(UIApplication app)
        {
            app.Idling -= revitApp_Idling;
            app.ViewActivated -= revitApp_ViewActivated;
            app.ViewActivating -= revitApp_ViewActivating;
            app.Application.DocumentClosing -= Application_DocumentClosing;
            app.Application.DocumentClosed -= Application_DocumentClosed;
        }

        protected void revitApp_Idling(object sender, IdlingEventArgs e)
        {
            if (Closed)
            {
                var revitApp = (UIApplication)sender;
                // Passing true drains the whole queue, so work queued before the window closed
                // still runs before the handlers are removed.
                ProceedTasks(true);
                fSA = null;

                Unsubscribe(revitApp);

                return;
            }

            if (fSA != null)
            {
                if (CanShowForm)
                {
                    // Sets Revit's window as owner and shows the window only while it is hidden or
                    // collapsed, so this has no effect on later ticks once the window is visible.
                    if (fSA.Visibility == Visibility.Hidden || fSA.Visibility == Visibility.Collapsed)
                    {
                        RevitOwnerWindowHandler.SetOwner(fSA);
                        fSA.Show();
                    }
                }

                // Runs at most one queued task per tick, which keeps each Idling call short while
                // the window is open.
                ProceedTasks();
            }
        }

        private void ProceedTasks(bool runAll = false)
        {
            try
            {
                // In drain mode each task's exception is swallowed on its own, so one failure
                // doesn't stop the rest. In single mode the task is dequeued before it runs, so a
                // throwing task is dropped and the outer catch swallows the error.
                if (runAll)
                    lock (_tasks)
                    {
                        while (_tasks.Count > 0)
                        {
                            var task = _tasks.Dequeue();
                            try
                            {
                                task();
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    }
                else
                    lock (_tasks)
                    {
                        if (_tasks.Count > 0) _tasks.Dequeue()();
                    }
            }
            catch
            {
                // ignored
            }
        }

        private void revitApp_ViewActivating(object sender, ViewActivatingEventArgs e)
        {
            try
            {
                var viewnew = e.NewActiveView;
                var viewold = e.CurrentActiveView;

                if (viewnew != null && viewold != null)
                {
                    // Different hash codes for the two views' documents are taken as a switch to
                    // another document, and the window is told the change is coming.
                    var hashcodenew = viewnew.Document.GetHashCode();
                    var hashcodeold = viewold.Document.GetHashCode();

                    if (hashcodenew != hashcodeold)
                    {
                        try
                        {
                            if (fSA != null)
                            {
                                fSA.DocumentIsAboutToChange(true);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                // Any failure while reading the views closes the window.
                try
                {
                    fSA?.Close();
                }
                catch
                {
                }
            }
        }

        private void revitApp_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            try
            {
                // Here viewnew holds the previously active view and viewold the current one. When
                // their documents' hash codes differ, the window is closed rather than notified.
                var viewnew = e.PreviousActiveView;
                var viewold = e.CurrentActiveView;

                if (viewnew != null && viewold != null)
                {
                    var hashcodenew = viewnew.Document.GetHashCode();
                    var hashcodeold = viewold.Document.GetHashCode();

                    if (hashcodenew != hashcodeold)
                    {
                        try
                        {
                            if (fSA != null)
                            {
                                fSA?.Close();
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                try
                {
                    fSA?.Close();
                }
                catch
                {
                }
            }
        }


        private void Application_DocumentClosing(object sender, Autodesk.Revit.DB.Events.DocumentClosingEventArgs e)
        {
            try
            {
                if (fSA != null)
                {
                    // The window is notified before it closes, so it learns of the document change
                    // first.
                    fSA.DocumentIsAboutToChange(true);
                    fSA.Close();
                }
            }
            catch
            {
            }
        }

        private void Application_DocumentClosed(object sender, Autodesk.Revit.DB.Events.DocumentClosedEventArgs e)
        {
            try
            {
                if (fSA != null)
                    fSA.Close();
            }
            catch
            {
            }
        }
    }
}
