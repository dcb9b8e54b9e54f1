/*
 * Stand-in for the phone's main thread: one thread that runs posted work in order, with itself as
 * the synchronization context so that awaits in the app come back to it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace GARVETEC.Host
{
    public sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;

        public UiLoop(Action<Exception> onError, Action afterEach)
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        onError(e);
                    }
                    try
                    {
                        afterEach();
                    }
                    catch (Exception e)
                    {
                        onError(e);
                    }
                }
            }) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsOnLoop => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                queue.Add((d, state));
            }
            catch (InvalidOperationException)
            {
                // The loop has stopped; work posted after that is dropped.
            }
        }

        public override void Send(SendOrPostCallback d, object state) => InvokeAsync(() => { d(state); return true; }).Wait();

        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try
                {
                    result.SetResult(func());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            }, null);
            return result.Task;
        }

        /// <summary>Takes no more work and waits for the work already posted to end.</summary>
        public void Stop()
        {
            queue.CompleteAdding();
            if (!IsOnLoop)
                thread.Join(TimeSpan.FromSeconds(10));
        }
    }
}
