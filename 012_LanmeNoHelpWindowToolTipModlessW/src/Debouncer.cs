/*
 * Delays an action and runs it only if no newer request or cancel arrives during the delay. Every
 * call to Debounce or Cancel replaces the shared token source, so whichever call came last owns
 * the pending action.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public class Debouncer
    {
        private int _delay;
        private CancellationTokenSource _isRunning = new CancellationTokenSource();

        public Debouncer(int delay)
        {
            this._delay = delay;
        }

        public async void Debounce(Action f)
        {
            try
            {
                // Cancelling first discards any earlier action that is still waiting. For example,
                // with a 700 ms delay, two calls 300 ms apart run only the second action.
                this.Cancel();
                var token = _isRunning.Token;

                await Task.Run(async () =>
                {
                    try
                    {
                        token.ThrowIfCancellationRequested();

                        await Task.Delay(this._delay, token);
                        token.ThrowIfCancellationRequested();

                        // The action runs on a thread-pool thread, not on the caller's thread.
                        f();
                    }
                    catch (Exception)
                    {
                        
                    }
                }, token);
            }
            catch (Exception)
            {

                
            }
        }

        public void Cancel()
        {
            _isRunning.Cancel();
            // The source is disposed and replaced, so later calls get a fresh token that is not
            // cancelled.
            _isRunning.Dispose();

            _isRunning = new CancellationTokenSource();
        }
    }
}
