using System;
using System.Threading;

namespace GarnoVio.Project
{
    /// <summary>
    /// A call queued through ISynchronizeInvoke (fingerprint BLL): the delegate, its arguments and
    /// its completion. Invoke runs it, keeps its result in AsyncState and sets the wait handle.
    /// </summary>
    public class AsyncResult : IAsyncResult
    {
        public Delegate method { get; set; }
        public object[] args { get; set; }
        public ManualResetEvent manualResetEvent { get; set; }

        public bool IsCompleted { get; set; }
        public bool CompletedSynchronously { get; set; }
        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle => manualResetEvent;

        public void Invoke()
        {
            AsyncState = method.DynamicInvoke(args);
            IsCompleted = true;
            manualResetEvent?.Set();
        }
    }
}
