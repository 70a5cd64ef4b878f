/*
 * Static queue of actions that run inside a Revit external event. EnqueueTask adds an action and
 * raises the shared ExternalEvent; when Revit calls RevitExternalEventHandler.Execute,
 * ExecutePendingCommand drains the whole queue under its lock. Every caller in the AppDomain
 * shares this one queue and this one event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.UI;

namespace LanmeNo.Common.Excecutors.AppDomainBasedStatic
{
    public class ExternalEventExecutor
    {
        private static Queue<Action> _tasks = new Queue<Action>();
        public static Queue<Action> Tasks { get => _tasks; set => _tasks = value; }

        public static void EnqueueTask(Action task)
        {
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }
            // The event is raised after the lock is released. Several enqueues made before Revit
            // responds are all handled in one drain, because the drain loops until the queue is
            // empty.
            ExternalEventsController.RaiseEvent();
        }

        public static void ExecutePendingCommand()
        {
            try
            {
                lock (Tasks)
                {
                    if (Tasks.Count > 0)
                    {
                        while (Tasks.Count > 0)
                        {
                            var task = Tasks.Dequeue();

                            try
                            {
                                // A failing action shows its message in a MessageBox, and the loop
                                // goes on with the next action.
                                task();
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.Message);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }

    public class RevitExternalEventHandler : IExternalEventHandler
    {
        public void Execute(UIApplication uiApp)
        {
            try
            {
                ExternalEventExecutor.ExecutePendingCommand();
            }
            catch
            {
            }
        }

        public string GetName()
        {
            return "APIExternalEventHandler";
        }
    }

    public static class ExternalEventsController
    {
        /// <summary>
        /// Created by the static initializer the first time ExternalEventsController is used, for
        /// example by the first EnqueueTask call.
        /// </summary>
        static ExternalEvent exEvent = ExternalEvent.Create(new RevitExternalEventHandler());

        public static ExternalEvent ExEvent { get => exEvent; set => exEvent = value; }

        /// <summary>
        /// Errors from Raise are discarded, so after a failed raise the actions stay queued until a
        /// later raise drains them.
        /// </summary>
        internal static void RaiseEvent()
        {
            try
            {
                ExEvent.Raise();
            }
            catch
            {
            }
        }
    }
}
