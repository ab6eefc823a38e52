// Stand-in for Addressables' AsyncOperationHandle<T> and AsyncOperationStatus (a load that completes at once; late Completed handlers still fire).
using System;
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed,
    }

    public struct AsyncOperationHandle<TObject>
    {
        readonly bool valid;

        internal AsyncOperationHandle(TObject result)
        {
            valid = true;
            Result = result;
        }

        public TObject Result { get; }

        public AsyncOperationStatus Status
        {
            // Status comes from the result alone, so a null result counts as Failed, whereas
            // Addressables reports the operation's own outcome.
            get { return !valid ? AsyncOperationStatus.None : Result == null ? AsyncOperationStatus.Failed : AsyncOperationStatus.Succeeded; }
        }

        public Task<TObject> Task
        {
            get { return System.Threading.Tasks.Task.FromResult(Result); }
        }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add { value(this); }
            remove { }
        }

        public bool IsValid()
        {
            return valid;
        }

        public TObject WaitForCompletion()
        {
            return Result;
        }
    }
}
