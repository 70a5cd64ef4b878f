/*
 * Shares task-runner delegates between add-ins through named AppDomain data slots. A setter stores
 * an Action<Action> under a slot name, and the getters read it back from anywhere in the same
 * AppDomain. When a slot is empty or holds another type, the getters return ExecuteTask, which
 * runs the task at once on the calling thread. There are two independent slots, one for the
 * modeless executor and one for the framing executor, each with its own default name. The
 * ExecuteTaskModalOrModless methods always route through the modeless slot.
 */
using System;
using System.Windows.Controls;

namespace LanmeNo.Common.Excecutors.AppDomainBasedStatic
{
    public static class TaskExecutor
    {
        public static void SetModellesTaskExecutor(Action<Action> modelessTaskExecutor,
            string domainName = "LanmeNo.Revit.Extentions.Modeless_Task_Executor")
        {
            try
            {
                AppDomain.CurrentDomain.SetData(domainName, modelessTaskExecutor);
            }
            catch
            {
            }
        }

        public static Action<Action> GetModellesTaskExecutor(
            string domainName = "LanmeNo.Revit.Extentions.Modeless_Task_Executor")
        {
            try
            {
                // Only this getter maps a blank name to the default, which lets the
                // ExecuteTaskModalOrModless methods pass "" by default.
                // GetModellesFramingTaskExecutor uses a blank name as it stands.
                if (string.IsNullOrWhiteSpace(domainName)) domainName = "LanmeNo.Revit.Extentions.Modeless_Task_Executor";
                // The as-cast yields null for a stored value of any other type, and that case
                // falls through to ExecuteTask.
                var executor = AppDomain.CurrentDomain.GetData(domainName) as Action<Action>;
                if (executor != null)
                    return executor;
            }
            catch
            {
            }

            return ExecuteTask;
        }
        
        public static void SetModellesFramingTaskExecutor(Action<Action> modelessTaskExecutor,string domainName = "Ac.FramingTaskExecutor")
        {
            try
            {
                try
                {
                    AppDomain.CurrentDomain.SetData(domainName, modelessTaskExecutor);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
        
        public static Action<Action> GetModellesFramingTaskExecutor(string domainName = "Ac.FramingTaskExecutor")
        {
            try
            {
                var executor = AppDomain.CurrentDomain.GetData(domainName) as Action<Action>;
                if (executor != null)
                    return executor;
            }
            catch
            {
            }

            return ExecuteTask;
        }

        public static void ExecuteTaskModalOrModless(Action task, string domainName = "")
        {
            try
            {
                var modelessTaskExecutor = GetModellesTaskExecutor(domainName);
                if (modelessTaskExecutor != null)
                    modelessTaskExecutor(task);
            }
            catch
            {
            }
        }
        public static void ExecuteTaskModalOrModlessWithExternalEvent(Action task, string domainName = "")
        {
            try
            {
                var modelessTaskExecutor = GetModellesTaskExecutor(domainName);
                // The executor receives a wrapper, not the task. When the wrapper runs it queues
                // the task on ExternalEventExecutor, so the task runs later inside the Revit
                // external event.
                if (modelessTaskExecutor != null)
                    modelessTaskExecutor(() => ExternalEventExecutor.EnqueueTask(task));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fallback runner used when no executor is stored; a null task is skipped and any
        /// exception is discarded.
        /// </summary>
        public static void ExecuteTask(Action task)
        {
            try
            {
                if (task != null) task();
            }
            catch
            {
            }
        }
    }
}
