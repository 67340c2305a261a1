using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace SketchChim.Start
{
    /// <summary>
    /// The console host's UI thread, where the WPF host has its dispatcher: the work the program
    /// posts to it (async continuations, finished background work, dispatched actions) runs one
    /// after another on the thread that runs the loop.
    /// </summary>
    public class ConsoleDispatcher : SynchronizationContext
    {
        private readonly BlockingCollection<Tuple<SendOrPostCallback, object>> queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();
        private Thread thread;
        private volatile bool shutDown;

        /// <summary>
        /// The dispatcher whose loop runs, if any.
        /// </summary>
        public static ConsoleDispatcher Current { get; private set; }

        /// <summary>
        /// Work posted once the loop has ended is dropped, as a shut-down dispatcher drops it.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                queue.Add(Tuple.Create(d, state));
            }
            catch (InvalidOperationException)
            {
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == thread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        /// <summary>
        /// Runs the loop on this thread until the work that main starts is done.
        /// </summary>
        public void Run(Func<Task> main)
        {
            thread = Thread.CurrentThread;
            Current = this;
            SetSynchronizationContext(this);
            Task task = null;
            Post(_ => { task = main(); task.ContinueWith(t => queue.CompleteAdding(), TaskScheduler.Default); }, null);
            foreach (var item in queue.GetConsumingEnumerable())
            {
                if (shutDown)
                    break;
                item.Item1(item.Item2);
            }
            // After a shutdown the work main has not finished is left undone.
            if (!shutDown || task.IsCompleted)
                task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Ends the loop, as the WPF host's Application.Shutdown ends its dispatcher: the work
        /// still queued or posted later is dropped.
        /// </summary>
        public void Shutdown()
        {
            shutDown = true;
            queue.CompleteAdding();
        }
    }
}
