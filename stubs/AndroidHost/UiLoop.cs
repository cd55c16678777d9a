// Part of the Android device stand-in: the one UI thread on which all Forms work runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace AndroidHost
{
    /// <summary>
    /// Work posted from any thread, and every await made on the UI thread, runs on the thread that
    /// made the loop, while it settles.
    /// </summary>
    public sealed class UiLoop : SynchronizationContext
    {
        static int httpRequestsOpen;
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

        static UiLoop()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public Thread Thread { get; } = Thread.CurrentThread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s =>
                {
                    try
                    {
                        d(s);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs posted work until none has come for the quiet time, no HTTP request is open and no
        /// work waits for the thread pool, so what the app started has come back.
        /// </summary>
        public void Settle(TimeSpan quiet, TimeSpan limit)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                var clock = Stopwatch.StartNew();
                while (clock.Elapsed < limit)
                {
                    if (queue.TryTake(out var item, quiet))
                    {
                        Run(item);
                    }
                    else if (Volatile.Read(ref httpRequestsOpen) == 0 && ThreadPool.PendingWorkItemCount == 0)
                    {
                        return;
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        static void Run((SendOrPostCallback Callback, object State) item)
        {
            try
            {
                item.Callback(item.State);
            }
            catch (Exception ex)
            {
                // On a phone this ends the app; here it is reported and the device goes on.
                Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex);
            }
        }

        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this, (name, _, __) => true);
                }
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    Interlocked.Increment(ref httpRequestsOpen);
                }
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    Interlocked.Decrement(ref httpRequestsOpen);
                }
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
