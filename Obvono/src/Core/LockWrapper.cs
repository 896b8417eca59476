/*
 * Takes a Monitor lock in the constructor, waiting at most 2000 ms before throwing
 * TimeoutException, and releases it in Dispose. Monitor is bound to a thread, so the using block
 * must finish on the thread that entered.
 */
using System;
using System.Threading;

namespace Obvono.Core
{
    /// <summary>
    /// 不支持异步的加锁操作
    /// </summary>
    public class LockWrapper: IDisposable
    {
        private Object _lockPoint;
        public LockWrapper(Object lockPoint)
        {
            _lockPoint = lockPoint;
            if (!Monitor.TryEnter(_lockPoint, 2000))
            {
                throw new TimeoutException("Could not acquire the lock within 2000 ms.");
            }
        }
        public void Dispose()
        {
            Monitor.Exit(_lockPoint);
        }
    }
}
