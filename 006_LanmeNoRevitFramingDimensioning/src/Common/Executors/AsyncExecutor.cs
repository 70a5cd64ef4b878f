/*
 * Queues actions to run in Revit's Idling event, where the Revit API can be called outside a
 * command. Execute only enqueues. Each Idling raise dequeues at most one task, runs it with the
 * UIApplication passed as sender, and reports success to the task's callback. Either public
 * constructor subscribes to Idling, and Dispose unsubscribes, after which queued tasks no longer
 * run.
 */
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI;
using System.Collections.Concurrent;
namespace LanmeNo.Revit.FramingDimensioning.Common.Executors
{
    public class AsyncExecutor : IExecutor, IDisposable
    {
        public ConcurrentQueue<TaskItem> _tasks;
        public UIControlledApplication _uiControlledApp;
        public UIApplication _uiApp;
        /// <summary>
        /// The lock is static, so every executor instance serializes task execution on the same
        /// lock.
        /// </summary>
        public static readonly object _lockObject = new object();

        private AsyncExecutor()
        {
            _tasks = new ConcurrentQueue<TaskItem>();
        }
        public AsyncExecutor(UIControlledApplication uiControlledApp) : this()
        {
            this._uiControlledApp = uiControlledApp;
            this._uiControlledApp.Idling += OnIdling;
        }
        public AsyncExecutor(UIApplication uiApp) : this()
        {
            this._uiApp = uiApp;
            this._uiApp.Idling += OnIdling;
        }

        public void Execute(Action<UIApplication> action)
        {
            Execute(action, (s) => { });
        }

        public void Execute(Action<UIApplication> action, Action<bool> callback)
        {
            this._tasks.Enqueue(new TaskItem(action, callback));
        }

        public void Dispose()
        {
            if (this._uiApp != null)
            {
                this._uiApp.Idling -= OnIdling;
                this._uiApp = null;
            }

            if (this._uiControlledApp != null)
            {
                this._uiControlledApp.Idling -= OnIdling;
                this._uiControlledApp = null;
            }
        }

        private void OnIdling(object sender, IdlingEventArgs e)
        {
            TaskItem taskAction = null;
            var result = true;

            try
            {
                lock (_lockObject)
                {
                    // An empty or already drained queue returns from inside the try, so no
                    // callback runs.
                    if (this._tasks.Count == 0)
                    {
                        return;
                    }

                    if (!this._tasks.TryDequeue(out taskAction))
                    {
                        return;
                    }

                    // The action runs while the lock is held. Any exception it throws is caught
                    // and reported to the callback as false.
                    taskAction.Action((UIApplication)sender);
                }
            }
            catch (Exception)
            {
                result = false;
            }

            taskAction.Callback(result);
        }
    }
}
