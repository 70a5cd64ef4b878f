/*
 * Runs queued work and shows a pending element, one step per Revit Idling event. EnqueueTask adds
 * actions to a locked queue and EnqueShowAssembly stores one element to select and zoom to.
 * IdleUpdate first selects and shows that element, then clears the caller-owned "other process
 * allowed" flag while at most one queued task runs. It sets the flag back to true afterwards only
 * if it was true before. Exceptions at any step are swallowed, so the idle handler never throws
 * back into Revit.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Element = Autodesk.Revit.DB.Element;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    public class AssemblyModifiedIddling
    {
        private readonly Action<bool> _setOtherPorcessAllowedToExecute;
        private readonly Func<bool> _getOtherPorcessAllowedToExecute;

        /// <summary>
        /// Every access locks on the queue itself, so tasks can be enqueued while the idle handler
        /// is dequeuing.
        /// </summary>
        private readonly Queue<Action> _tasks = new Queue<Action>();

        /// <summary>
        /// Holds a single pending element, so a second call before the next idle event replaces the
        /// first.
        /// </summary>
        private Element _showMainAssembly = null; 

        public AssemblyModifiedIddling(Action<bool> setOtherPorcessAllowedToExecute, Func<bool> getOtherPorcessAllowedToExecute)
        {
            _setOtherPorcessAllowedToExecute = setOtherPorcessAllowedToExecute;
            _getOtherPorcessAllowedToExecute = getOtherPorcessAllowedToExecute;
        }

        public void EnqueueTask(Action task)
        {
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }
        }

        public void EnqueShowAssembly(Element assembly)
        {
            _showMainAssembly = assembly;
        }

        /// <summary>
        /// Runs at most one task per idle event, so a backlog of three tasks takes three idle
        /// events to drain.
        /// </summary>
        public void IdleUpdate(object sender, IdlingEventArgs e)
        {
            try
            {
                if(_showMainAssembly != null)
                {
                    UIApplication uiApp = sender as UIApplication; 
                    uiApp.ActiveUIDocument.SelectElement(_showMainAssembly, true);
                    uiApp.ActiveUIDocument.ShowElements(_showMainAssembly); 
                    // Cleared only after both calls succeed; if selecting throws, the element
                    // stays set and is tried again on the next idle event.
                    _showMainAssembly = null;
                }

                // Read before the flag is cleared, so the finally block turns it back on only when
                // it was already on.
                bool otherProcessActive = _getOtherPorcessAllowedToExecute();
                try
                {
                    _setOtherPorcessAllowedToExecute(false);

                    lock (_tasks)
                    {
                        if (_tasks.Count > 0)
                        {
                            Action task = _tasks.Dequeue();
                            // The task runs while the lock is held, so other threads calling
                            // EnqueueTask wait until it returns.
                            task();
                        }
                    }
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    if (otherProcessActive)
                    {
                        _setOtherPorcessAllowedToExecute(true);
                    }
                }
            }
            catch
            {
                //ignore exceptions cannot afford crashing                
            }
        }
    }
}
