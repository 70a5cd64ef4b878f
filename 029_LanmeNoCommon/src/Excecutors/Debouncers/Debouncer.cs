/*
 * Runs an action only once calls have paused for the delay, given in milliseconds. Each Debounce
 * call cancels the previous wait and starts a new one on a thread-pool task. For example, with a
 * delay of 300, calls at 0 and 100 ms lead to one run of f at about 400 ms.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanmeNo.Common.Excecutors.Debouncers
{
    public class Debouncer
    {
        private int _delay;
        private CancellationTokenSource _isRunning = new CancellationTokenSource();


        public Debouncer(int delay)
        {
            _delay = delay;
        }

        public async void Debounce(Action f,Action f2=null)
        {
            try
            {
                // This cancels whatever wait is pending before the new one starts, so only the
                // latest call can reach f.
                Cancel();
                var token = _isRunning.Token;
                await Task.Run(async () =>
                {
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        await Task.Delay(_delay, token);
                        token.ThrowIfCancellationRequested();
                        f();
                    }
                    catch (Exception){}
                }, token);

                // f2 runs once the background task ends, including when its wait was cancelled
                // inside it, so f2 running does not mean that f ran.
                f2?.Invoke();
            }
            catch (Exception){}
        }

        /// <summary>
        /// The old source is cancelled and disposed, and a fresh one is created for the next call.
        /// </summary>
        public  void Cancel()
        {
            _isRunning.Cancel();
            _isRunning.Dispose();
            _isRunning=new CancellationTokenSource();
        }
    }
}
