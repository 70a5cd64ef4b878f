/*
 * Runs an action or function and returns a task for its completion or result.
 */
using System;
using System.Threading.Tasks;

namespace LanmeNo.Common.Excecutors.AsyncExecutors
{
    public interface IAsyncExecutor
    {
        Task<TResult> Run<TResult>(Func<TResult> action);
        Task Run(Action action);
    }
}
