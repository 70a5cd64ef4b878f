/*
 * Queue of actions run on Revit's Idling event. Execute adds an action, and each Idling call runs
 * at most one of them, oldest first. Dispose only sets a flag; the next Idling call then runs all
 * remaining actions and unsubscribes. ExecuteWithExternalEvent queues a wrapper that hands the
 * action to ExternalEventExecutor when its turn comes, so the action itself runs later in the
 * external event handler.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Common.Excecutors.Interfaces;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LanmeNo.Common.Excecutors.Implementations
{
    public class ActionExecutor:IExecutor<Action>,IDisposable
    {
        private bool _dispose;

        public UIApplication UiApp { get; set; }

        public Queue<Action> Tasks { get => _tasks; set => _tasks = value; }

        private Queue<Action> _tasks = new Queue<Action>();


        public ActionExecutor(UIApplication uiApp)
        {
            UiApp = uiApp;
            UiApp.Idling += OnIdling;
        }
        /// <summary>
        /// This constructor leaves UiApp null; the first Idling call fills it in from the sender.
        /// </summary>
        public ActionExecutor(UIControlledApplication uiApp)
        {
            uiApp.Idling += OnIdling;
        }


        private void OnIdling(object sender, IdlingEventArgs e)
        {
            try
            {
                if (UiApp == null)
                {
                    UiApp = sender as UIApplication;
                }
                // After Dispose, the whole queue is drained in this one call and the handler
                // removes itself, so actions queued after that are never run.
                if (_dispose)
                {
                    ProceedTasks(true);
                    if((sender as UIApplication)!=null)
                        (sender as UIApplication).Idling -= OnIdling;
                }
                else
                {
                    ProceedTasks();
                }
            }
            catch (Exception)
            {
            }
        }


        public void Execute(Action task)
        {
            _tasks.Enqueue(task);
        }

        public void ExecuteWithExternalEvent(Action task)
        {
            _tasks.Enqueue(()=> ExternalEventExecutor.EnqueueTask(task));
        }

        private void ProceedTasks(bool runAll = false)
        {
            try
            {
                // When draining all, a task that throws is skipped and the rest still run; otherwise
                // the catch below discards its exception.
                if (runAll)
                {
                    lock (_tasks)
                        while (_tasks.Count > 0)
                        {
                            try
                            {
                                RunTask(_tasks.Dequeue());
                            }
                            catch (Exception)
                            {
                            }
                        }
                    return;
                }
                lock (_tasks)
                {
                    if (_tasks.Count > 0)
                    {
                        RunTask(_tasks.Dequeue());
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Override point that every dequeued action passes through, called while the queue lock is
        /// held.
        /// </summary>
        protected virtual void RunTask(Action task)
        {
            task();
        }

        public void Dispose()
        {
            _dispose = true;
        }
    }
}
